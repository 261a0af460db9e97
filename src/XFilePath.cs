/*
 * Keeps a path as its names, split on slash or backslash with empty parts dropped, so ToString
 * loses leading, trailing and doubled slashes.
 */
using System.Collections.Generic;

public class XFilePath
{
	List<string> nameList;

	public XFilePath(string path)
	{
		nameList = new List<string>(path.Replace('\\', '/').Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	XFilePath(List<string> nameList)
	{
		this.nameList = nameList;
	}

	public string FileName()
	{
		return nameList.Count > 0 ? nameList.LastItem() : string.Empty;
	}

	public XFilePath SubPathFrom(string directoryName, bool includeDirectory)
	{
		int index = nameList.IndexOf(directoryName);
		if (index < 0)
		{
			return new XFilePath(nameList.Clone());
		}
		// From a/b/c/d.png and b, this gives b/c/d.png when the folder is included and c/d.png
		// otherwise; only the first b found counts.
		return new XFilePath(nameList.GetRange(includeDirectory ? index : index + 1, nameList.Count - index - (includeDirectory ? 0 : 1)));
	}

	public override string ToString()
	{
		return string.Join("/", nameList);
	}

	public static string FileExtension(string fileName)
	{
		int dotIndex = fileName.LastIndexOf('.');
		// a.tar.gz gives gz, and a name with no dot gives an empty string.
		return dotIndex < 0 ? string.Empty : fileName.Substring(dotIndex + 1);
	}
}
