/*
 * On awake, loads the index file written by XStreamingAssetsWriter and keeps its entries both in a
 * list and in a dictionary keyed by file name. LoadFile looks up a name, joins its relative path
 * to Application.streamingAssetsPath and reads the bytes synchronously. FileNameListWithExtension
 * filters the list by extension.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XStreamingAssetsInfoManager : XSingletonMonoObject<XStreamingAssetsInfoManager>
{
	Dictionary<string, XStreamingAssetsInfo> assetInfoDictionary;
	List<XStreamingAssetsInfo> assetInfoList;

	//---
	
	protected override void OnAwake ()
	{
		base.OnAwake();
		LoadInfoFromFile();
	}
	
	void LoadInfoFromFile()
	{
		assetInfoDictionary = new Dictionary<string, XStreamingAssetsInfo>();
		assetInfoList = new List<XStreamingAssetsInfo>();
		
		string infoFilePath = Application.streamingAssetsPath + "/" + XStreamingAssetsWriter.StremaingAssetsInfoFileName;
		XMemoryStream memoryStream = null;

		memoryStream = LoadFileFromPath(infoFilePath);

		if (memoryStream != null) 
		{
			// The layout matches SaveInfoToFile: version (read and ignored), count, then count
			// entries. Dictionary.Add throws if two entries share a file name, for example the
			// same name in two folders.
			int version = memoryStream.ReadInt();
			for (int infoCount = memoryStream.ReadInt(); infoCount > 0; --infoCount) 
			{
				XStreamingAssetsInfo info = new XStreamingAssetsInfo();
				info.ReadFrom(memoryStream);
				assetInfoDictionary.Add(info.fileName, info);
				assetInfoList.Add(info);
			}
		}
	}

	public int FileCount()
	{
		return assetInfoList.Count;
	}

	XStreamingAssetsInfo GetInfo(string fileName)
	{
		// Throws KeyNotFoundException for an unknown name, and LoadFile passes that exception on.
		return assetInfoDictionary[fileName];
	}

	//---

	public XMemoryStream LoadFileFromPath(string filePath)
	{
		XMemoryStream memoryStream = new XMemoryStream();

		WWW www = new WWW(filePath);
		
		// Busy-waits until the WWW request completes, blocking the calling thread for the whole
		// load.
		while (www.isDone == false) { }

		memoryStream.Write(www.bytes);
		www.Dispose();
		// Rewinds so that callers read from the start of the loaded bytes.
		memoryStream.Position = 0;
		return memoryStream;
	}

	//---

	public XMemoryStream LoadFile(string fileName)
	{
		XStreamingAssetsInfo info = GetInfo(fileName);

		string filePath = Application.streamingAssetsPath+"/"+info.relativePath;
		return LoadFileFromPath(filePath);
	}
	
	//---

	public List<string> FileNameListWithExtension(string extension)
	{
		List<string> fileNameList = new List<string>();
		foreach (XStreamingAssetsInfo info in assetInfoList)
		{
			string fileExtension = info.Extension();
			// The comparison is exact and case-sensitive; whether a leading dot is included
			// depends on what XFilePath.FileExtension returns.
			if (fileExtension.Equals(extension))
			{
				fileNameList.Add(info.fileName);
			}
		}
		return fileNameList;
	}
}
