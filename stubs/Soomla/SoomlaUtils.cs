// Stand-in for Soomla's SoomlaUtils (Soomla store plugin): logging.
namespace Soomla {
	public static class SoomlaUtils {
		public static void LogError(string tag, string message) {
			UnityEngine.Debug.LogError("SOOMLA " + tag + " " + message);
		}
	}
}
