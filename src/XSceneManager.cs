/*
 * Singleton keeping a stack of additively pushed scene names above one single-loaded scene:
 * LoadScene empties the stack, PushScene adds a scene on top, PopScene unloads the top one, and
 * IsTopScene compares a name against it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class XSceneManager : XSingletonMonoObject<XSceneManager>
{
	List<string> pushedSceneNameList = new List<string>();

	public void LoadScene(string sceneName)
	{
		pushedSceneNameList.Clear();
		SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
	}

	public void PushScene(string sceneName)
	{
		pushedSceneNameList.Add(sceneName);
		SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
	}

	public bool IsTopScene(string sceneName)
	{
		// With nothing pushed, every scene counts as the top.
		return pushedSceneNameList.Count == 0 || pushedSceneNameList.LastItem() == sceneName;
	}

	public void PopScene()
	{
		if (pushedSceneNameList.Count == 0)
		{
			return;
		}
		string sceneName = pushedSceneNameList.LastItem();
		pushedSceneNameList.RemoveLastItem();
		SceneManager.UnloadSceneAsync(sceneName);
	}
}
