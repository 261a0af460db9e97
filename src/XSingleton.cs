/*
 * Creates the single T lazily, on a new GameObject kept across scene loads, the first time
 * Instance is read.
 */
using UnityEngine;

public class XSingleton<T> : MonoBehaviour where T : XSingleton<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject singletonObject = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(singletonObject);
				instance = singletonObject.AddComponent<T>();
			}
			return instance;
		}
	}
}
