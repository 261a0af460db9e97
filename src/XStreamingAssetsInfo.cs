/*
 * Holds one streaming asset's file name and its path relative to the StreamingAssets folder.
 * WriteTo and ReadFrom serialize it to an XMemoryStream as version, name, path.
 */
using UnityEngine;
using System;

public class XStreamingAssetsInfo:IXMemoryStream {
	static int Version = 1;

	//---

	public string fileName;
	public string relativePath;

	//---
	
	public XStreamingAssetsInfo()
	{
	}
	
	public XStreamingAssetsInfo(string fileName, string relativePath)
	{
		this.fileName = fileName;
		this.relativePath = relativePath;
	}

	public override string ToString() {
		return string.Format("XStreamingAssetsInfo( {0} ) : {1}", fileName, relativePath);
	}

	//---

	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write(Version);
		memoryStream.Write(fileName);
		memoryStream.Write(relativePath);
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		// The version is read only to move past it; its value is not checked. The read order must
		// match WriteTo.
		int version = memoryStream.ReadInt();
		fileName = memoryStream.ReadString();
		relativePath = memoryStream.ReadString();
	}

	//---

	public string Extension()
	{
		return XFilePath.FileExtension(fileName);
	}
}
