// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a load is queued and done by Engine
// at the start of the next frame from the scene builder that the host registered under that name.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public sealed class AsyncOperation
	{
		internal AsyncOperation() { }
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return Engine.scenes.Count; } }

		public static Scene GetActiveScene() { return new Scene { name = Engine.scenes.Count > 0 ? Engine.scenes[0] : "" }; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueScene(sceneName, mode); }

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			Engine.UnloadScene(sceneName);
			return new AsyncOperation();
		}
	}
}
