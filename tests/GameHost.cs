using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's own commands and scene table, with a persistent folder of its own.
public static class GameHost
{
	public static string Start(bool keepSavedFiles = false)
	{
		string folder = Path.Combine(Path.GetTempPath(), "theking-tests");
		// Saved files are wiped unless the caller keeps them, so each test starts with no save.
		if (!keepSavedFiles && Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
		// Set before HostCommands.Start so the host reads them. The fixed seed keeps random
		// numbers the same in every run.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		Environment.SetEnvironmentVariable("RANDOM_SEED", "7");
		return HostCommands.Start();
	}

	/// <summary>
	/// Only the screen after the last line is returned.
	/// </summary>
	public static string Run(params string[] lines)
	{
		string screen = "";
		foreach (string line in lines)
		{
			screen = HostCommands.Run(line);
		}
		return screen;
	}

	// A new game of the first scenario, played up to Standby on the map.
	public static string NewGame()
	{
		Start();
		return Run("click SceneMainMenuManager OnButtonNewGameClicked", "click SceneSelectScenarioManager OnButtonScenarioClicked 0", "wait 4");
	}

	public static GameInfo Game
	{
		get { return MapController.Current.gameInfo; }
	}

	public static string SavedFile(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	public static bool Playing(AudioClipManager.AudioClipIdentifier identifier)
	{
		return XSingletonMonoObject<XSoundManager>.Instance.Playing((int)identifier);
	}
}
