// Stand-in for Unity's Component, Behaviour and MonoBehaviour. The message methods (Awake, Start,
// Update, ...) are not declared here: Engine finds them by reflection, as Unity does. Coroutines and
// Invoke run in Engine's frame loop on simulated time.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, false); }

		public void StopCoroutine(Coroutine routine) { if (!(routine is null)) routine.done = true; }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine, false); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, false); }

		public void Invoke(string methodName, float time) { Engine.StartCoroutine(this, Engine.InvokeLater(this, methodName, time), true); }
	}
}
