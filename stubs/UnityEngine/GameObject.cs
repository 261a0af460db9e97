// Stand-in for Unity's GameObject: holds its components (the first is always its RectTransform), an
// active flag and the scene it belongs to. Components are woken (Awake) by Engine when the object is
// active in the hierarchy. GetComponent of a Text, Image, Button or Outline that is missing adds one,
// because the scene and prefab files that would hold them are not written.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal string sceneName;
		internal bool keep;
		internal bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			sceneName = Engine.SceneForNewObject();
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public string tag { get; set; } = "Untagged";

		public SceneManagement.Scene scene { get { return new SceneManagement.Scene { name = sceneName }; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.parentTransform)
					if (!t.gameObject.active) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.HierarchyChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			Component c = Engine.MakeComponent(this, type);
			if (activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return MadeOnDemand<T>(this);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T found) list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.Count > 0 ? list[0] : MadeOnDemand<T>(this);
		}

		// the object itself always counts; a child counts when it and the objects between are active
		static void Collect<T>(GameObject go, List<T> list)
		{
			foreach (Component c in go.components)
				if (c is T found) { list.Add(found); return; }
			foreach (Transform child in go.transform.children)
				if (child.gameObject.active)
				{
					Collect(child.gameObject, list);
					if (list.Count > 0) return;
				}
		}

		static T MadeOnDemand<T>(GameObject go)
		{
			Type t = typeof(T);
			if (t == typeof(Text) || t == typeof(Image) || t == typeof(Button) || t == typeof(Outline))
				return (T)(object)go.AddComponent(t);
			return default(T);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
