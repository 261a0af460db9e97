// Stand-in for Unity's static services: Time (simulated, 1/30 s a frame), Input (what the host feeds
// through Engine), Screen (a 960 x 640 phone), Application (paths of this project, quit flag, OpenURL
// printed), SystemInfo and Network (this machine), Debug (standard error) and Random (seeded from
// RANDOM_SEED when it is set).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// This stub gives a fixed frame time scaled by timeScale, while Unity gives the measured
		/// length of the last frame times timeScale.
		/// </summary>
		public static float deltaTime { get { return (float)(Engine.FrameTime * Engine.timeScale); } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.KeyIsDown(key); }
		/// <summary>
		/// Only the left button (0) is ever reported here; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TextAnchor { UpperLeft }

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum SystemLanguage { English }

	public static class Application
	{
		static string projectRoot;

		static string ProjectRoot()
		{
			if (projectRoot != null) return projectRoot;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "TheKing.sln")) || Directory.Exists(Path.Combine(d.FullName, "Assets", "StreamingAssets")))
						return projectRoot = d.FullName;
			return projectRoot = Directory.GetCurrentDirectory();
		}

		public static string dataPath { get { return ProjectRoot() + "/Assets"; } }

		public static string streamingAssetsPath { get { return ProjectRoot() + "/Assets/StreamingAssets"; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Always English in this stub; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))); } }
		public static string deviceModel { get { return "console host"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public struct NetworkPlayer
	{
		/// <summary>
		/// Always the loopback address in this stub, unlike Unity, which reports the machine's own
		/// address.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random rng = NewRandom();

		static System.Random NewRandom()
		{
			int seed;
			return int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out seed) ? new System.Random(seed) : new System.Random();
		}

		internal static void Reseed() { rng = NewRandom(); }

		static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? min + rng.Next(max - min) : max + 1 + rng.Next(min - max);
		}
	}
}
