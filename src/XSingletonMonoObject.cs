/*
 * Like XSingleton but on an XMonoObject: Instance creates T on a persistent GameObject if none
 * exists, and OnAwake makes whichever T awakes last the instance.
 */
using UnityEngine;

public class XSingletonMonoObject<T> : XMonoObject where T : XSingletonMonoObject<T>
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

	protected override void OnAwake()
	{
		base.OnAwake();
		instance = (T)this;
	}

	public void WakeUp()
	{
		// reaching Instance has made it
	}
}
