/*
 * Builds the streaming-assets index. Add records each file's name and its path below the
 * StreamingAssets folder. SaveInfoToFile writes version, count and the entries to the index file
 * under Assets/StreamingAssets, which XStreamingAssetsInfoManager reads back at run time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XStreamingAssetsWriter {
	int Version = 1;

	//---

	public static readonly string StremaingAssetsDirectoryPath = "Assets/StreamingAssets";
	public static readonly string StremaingAssetsDirectoryName = "StreamingAssets";
	public static readonly string StremaingAssetsInfoFileName = "XStreamingAssetsInfo.dat";
	
	//---

	List<XStreamingAssetsInfo> infoList;

	//---
	
	public XStreamingAssetsWriter()
	{
		Reset();
	}

	public void Reset()
	{
		infoList = new List<XStreamingAssetsInfo>();
	}
	
	//---

	public void Add(string relativeFilePath)
	{
		XFilePath path = new XFilePath(relativeFilePath);
		// The relative path is what SubPathFrom returns after the StreamingAssets directory name;
		// LoadFile later joins it to Application.streamingAssetsPath.
		XStreamingAssetsInfo info = new XStreamingAssetsInfo(path.FileName(), path.SubPathFrom(StremaingAssetsDirectoryName, false).ToString());
		infoList.Add(info);
	}

	public void SaveInfoToFile()
	{
		XMemoryStream memoryStream = new XMemoryStream();
		// The header order, version then count, must match LoadInfoFromFile.
		memoryStream.Write(Version);
		memoryStream.Write(infoList.Count);
		foreach (XStreamingAssetsInfo info in infoList)
		{
			info.WriteTo(memoryStream);
		}
		
		XFileManager.Write(StremaingAssetsDirectoryPath+"/"+StremaingAssetsInfoFileName, memoryStream);
	}
}
