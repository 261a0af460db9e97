// The scene table: for each scene that the scripts load, the objects it holds, as the Unity editor would
// have set them up. Art and sound are blank placeholders named after what they stand for.
using System;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.RegisterScene("SceneMainMenu", BuildSceneMainMenu);
		Engine.RegisterScene("SceneOption", BuildSceneOption);
	}

	// Makes an object named after the component (or NAME), sets what the editor would set, then wakes it.
	static T Make<T>(Action<T> setup = null, string name = null, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name ?? typeof(T).Name);
		gameObject.SetActive(false);
		if (parent != null)
		{
			gameObject.transform.SetParent(parent);
		}
		T component = gameObject.AddComponent<T>();
		if (setup != null)
		{
			setup(component);
		}
		gameObject.SetActive(true);
		return component;
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int index = 0; index < count; index++)
		{
			sprites[index] = new Sprite(name + index);
		}
		return sprites;
	}

	static AudioClip[] AudioClips()
	{
		string[] names = Enum.GetNames(typeof(AudioClipManager.AudioClipIdentifier));
		AudioClip[] clips = new AudioClip[names.Length];
		for (int index = 0; index < names.Length; index++)
		{
			clips[index] = new AudioClip(names[index], names[index].StartsWith("UI") ? 0.3f : 30.0f);
		}
		return clips;
	}

	static void MakeAudioClipManager()
	{
		Make<AudioClipManager>(manager => manager.audioClipArray = AudioClips());
	}

	static void BuildSceneMainMenu()
	{
		MakeAudioClipManager();
		Make<SceneMainMenuManager>();
	}

	static void BuildSceneOption()
	{
		Make<SceneOptionManager>();
	}
}
