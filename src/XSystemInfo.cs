/*
 * Static wrappers over Unity settings: the screen sleep timeout, the project folder name taken
 * from the data path, and pausing through Time.timeScale.
 */
using UnityEngine;

public class XSystemInfo
{
	public static void ScreenSleepTime(bool screenOn, int time)
	{
		if (screenOn == true)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else if (screenOn ==  false)
		{
			Screen.sleepTimeout = time;
		}
	}
	
	public static string ProjectName()
	{
		string[] folderNames = Application.dataPath.Split('/');
		// In the editor, dataPath ends in the Assets folder, so the next-to-last segment is the
		// project folder; for example, /work/MyGame/Assets gives MyGame.
		return folderNames[folderNames.Length - 2];
	}

	public static string ClientVersion()
	{
		return string.Empty;
	}

	public static void PauseOn()
	{
		// A time scale of 0 stops scaled time, so Time.deltaTime-based movement freezes while
		// unscaled time continues.
		Time.timeScale = 0f;
	}
	
	public static void PauseOff()
	{
		Time.timeScale = 1f;
	}
}
