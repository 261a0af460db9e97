// The start: `dotnet run --project host` loads SceneMainMenu and reads commands from standard input, one a line.
// `dotnet run --project host -- write-streaming-assets-info`, run from the project root, writes the index of
// Assets/StreamingAssets with the project's XStreamingAssetsWriter, as the Unity editor did.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "write-streaming-assets-info")
		{
			XStreamingAssetsWriter writer = new XStreamingAssetsWriter();
			string[] paths = Directory.GetFiles(XStreamingAssetsWriter.StremaingAssetsDirectoryPath, "*.a3d");
			Array.Sort(paths, StringComparer.Ordinal);
			foreach (string path in paths)
			{
				writer.Add(path.Replace('\\', '/'));
			}
			writer.SaveInfoToFile();
			return 0;
		}
		Console.Write(HostCommands.Start());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(HostCommands.Run(line));
		}
		return 0;
	}
}
