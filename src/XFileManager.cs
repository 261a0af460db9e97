/*
 * Writes a memory stream's bytes to a file, first creating its folders when the path names any.
 */
using System.IO;

public static class XFileManager
{
	public static void Write(string filePath, XMemoryStream memoryStream)
	{
		string directoryPath = Path.GetDirectoryName(filePath);
		if (directoryPath.Length > 0)
		{
			Directory.CreateDirectory(directoryPath);
		}
		File.WriteAllBytes(filePath, memoryStream.ToArray());
	}
}
