/*
 * Checks, loads, saves and deletes files by name under Application.persistentDataPath, passing
 * their contents through XMemoryStream.
 */
using UnityEngine;
using System.IO;

public static class XPersistentDataManager
{
	static string FullPath(string fileName)
	{
		return Application.persistentDataPath + "/" + fileName;
	}

	public static bool Exists(string fileName)
	{
		return File.Exists(FullPath(fileName));
	}

	public static XMemoryStream Load(string fileName)
	{
		XMemoryStream memoryStream = new XMemoryStream();
		memoryStream.Write(File.ReadAllBytes(FullPath(fileName)));
		// Writing the file's bytes leaves the position at the end, so it is rewound for the caller
		// to read from the start.
		memoryStream.Position = 0;
		return memoryStream;
	}

	public static void Save(XMemoryStream memoryStream, string fileName)
	{
		XFileManager.Write(FullPath(fileName), memoryStream);
	}

	public static void Remove(string fileName)
	{
		File.Delete(FullPath(fileName));
	}
}
