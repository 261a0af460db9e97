// Stand-in for the Unity player: the host and the tests drive it through this class. It keeps every
// object, runs the frame loop (scene loads, input, Start, Update, coroutines, LateUpdate, FixedUpdate,
// destroys) on a fixed 1/30 s of simulated time, calls the message methods found by reflection, and
// builds scenes from the builders that the host registers, as the scene files would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal const double FrameTime = 1.0 / 30.0;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> sceneQueue = new List<KeyValuePair<string, LoadSceneMode>>();
		internal static readonly List<string> scenes = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static string buildingScene;

		internal static int frame;
		internal static double time, realtime;
		internal static float timeScale = 1f;

		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static bool touchPending, touchWasDown;
		static Vector2 touchPoint;
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static Vector3 mousePosition;

		#region host API
		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			nextFrame.Clear();
			sceneQueue.Clear();
			scenes.Clear();
			buildingScene = null;
			pendingKeys.Clear();
			keys.Clear();
			touchPending = touchWasDown = mouseDown = mouseHeld = mouseUp = false;
			mousePosition = Vector3.zero;
			frame = 0;
			time = realtime = 0;
			timeScale = 1f;
			QuitRequested = false;
			Random.Reseed();
		}

		public static void RunFrame()
		{
			frame++;
			time += FrameTime * timeScale;
			realtime += FrameTime;
			LoadQueuedScenes();
			ReadInput();
			Action[] actions = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action action in actions) action();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Runnable(b))
				{
					b.started = true;
					if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			SendToStarted("Update");
			RunCoroutines();
			SendToStarted("LateUpdate");
			// Unity runs FixedUpdate before Update on its own fixed step, zero or more times a
			// frame; here it runs once a frame, after LateUpdate, while timeScale is above zero.
			if (timeScale > 0f) SendToStarted("FixedUpdate");
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		public static void RunSeconds(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) RunFrame();
		}

		public static bool QuitRequested { get; internal set; }

		public static void KeyDown(KeyCode key) { pendingKeys.Add(key); }

		public static void Touch(float x, float y)
		{
			touchPending = true;
			touchPoint = new Vector2(x, y);
		}

		public static GameObject FindActive(string name)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static List<GameObject> AllObjects() { return objects.FindAll(go => !go.destroyed); }

		public static List<string> LoadedSceneNames() { return new List<string>(scenes); }

		public static string ScreenText()
		{
			StringBuilder sb = new StringBuilder("scenes: " + string.Join(", ", scenes) + "\n");
			foreach (GameObject go in objects)
				if (!go.destroyed && go.transform.parentTransform is null) AppendTexts(go, sb);
			return sb.ToString();
		}

		static void AppendTexts(GameObject go, StringBuilder sb)
		{
			if (!go.active) return;
			foreach (Component c in go.components)
				if (c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
					sb.Append(PathOf(go)).Append(": ").Append(text.text.Replace("\r\n", " | ").Replace("\n", " | ").Replace("\r", " | ")).Append('\n');
			foreach (Transform child in go.transform.children) AppendTexts(child.gameObject, sb);
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parentTransform; !(t is null); t = t.parentTransform) path = t.gameObject.name + "/" + path;
			return path;
		}

		// for the other stand-ins (ads): runs the action at the start of the next frame
		internal static void RunNextFrame(Action action) { nextFrame.Add(action); }
		#endregion

		#region messages
		static bool Runnable(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void SendToStarted(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runnable(b)) Send(b, message);
		}

		static MethodInfo FindMessage(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			messageCache[key] = found;
			return found;
		}

		static object Send(Component c, string message)
		{
			MethodInfo m = c is MonoBehaviour ? FindMessage(c.GetType(), message) : null;
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Wake(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken || c.destroyed) continue;
				if (!go.activeInHierarchy) return;
				c.awoken = true;
				Send(c, "Awake");
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>
		/// Only runs pending Awakes on activation and ends coroutines on deactivation; it sends no
		/// OnEnable or OnDisable, which Unity calls on these changes.
		/// </summary>
		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Wake(go);
			else if (!now && wasActive) StopDeadCoroutines();
		}

		internal static Component MakeComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
			return c;
		}
		#endregion

		#region objects
		internal static string SceneForNewObject() { return buildingScene ?? (scenes.Count > 0 ? scenes[0] : null); }

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			while (!(go.transform.parentTransform is null)) go = go.transform.parentTransform.gameObject;
			go.keep = true;
			go.sceneName = "DontDestroyOnLoad";
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!(obj is null) && !obj.destroyed && !destroyQueue.Exists(o => ReferenceEquals(o, obj))) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				CollectTree(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
				if (!(go.transform.parentTransform is null)) go.transform.parentTransform.children.Remove(go.transform);
				go.transform.parentTransform = null;
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.RemoveAll(b => b.destroyed);
			}
			else obj.destroyed = true;
			StopDeadCoroutines();
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) CollectTree(child.gameObject, all);
		}

		internal static T Instantiate<T>(T original) where T : Object
		{
			// Unity clones any Object, assets included; this stub throws for anything but a game
			// object or a component.
			if (original is GameObject go) return (T)(Object)CloneTree(go);
			if (original is Component c)
			{
				GameObject copy = CloneTree(c.gameObject);
				int index = c.gameObject.components.IndexOf(c);
				return (T)(Object)copy.components[index];
			}
			throw new NotSupportedException("The engine stand-in instantiates only game objects and components.");
		}

		// copies the tree, its components and their fields (references into the original point into the
		// copy; other references are shared), then the copy is active and woken as a prefab instance would be
		static GameObject CloneTree(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneObject(original, null, map);
			root.name = original.name + "(Clone)";
			// Copies every instance field, private ones included, whereas Unity copies only
			// serialized fields.
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object value = f.GetValue(from);
							if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
							else if (value is Button.ButtonClickedEvent) value = new Button.ButtonClickedEvent();
							f.SetValue(pair.Value, value);
						}
			// The clone ends up active even when the original is inactive; Unity keeps the
			// original's active state.
			root.SetActive(true);
			return root;
		}

		static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = parent is null ? false : original.active;
			copy.tag = original.tag;
			RectTransform from = (RectTransform)original.transform, to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			if (!(parent is null)) to.SetParent(parent, false);
			map[original] = copy;
			map[from] = to;
			foreach (Component c in original.components)
				if (!(c is Transform)) map[c] = MakeComponent(copy, c.GetType());
			foreach (Transform child in original.transform.children) CloneObject(child.gameObject, to, map);
			return copy;
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StopDeadCoroutines()
		{
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
		}

		static void RunCoroutines()
		{
			StopDeadCoroutines();
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || frame < co.waitFrame) continue;
				if (!(co.waitFor is null) && !co.waitFor.done) continue;
				co.waitFor = null;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object yielded = top.Current;
				if (yielded is IEnumerator inner) { co.stack.Push(inner); continue; }
				// Any other yielded value resumes on the next frame, whatever it is; Unity gives
				// YieldInstructions such as WaitForSeconds their own timing.
				co.waitFrame = frame + 1;
				if (yielded is Coroutine other) co.waitFor = other;
				return;
			}
		}
		#endregion

		#region scenes
		internal static void QueueScene(string name, LoadSceneMode mode) { sceneQueue.Add(new KeyValuePair<string, LoadSceneMode>(name, mode)); }

		internal static void UnloadScene(string name)
		{
			if (!scenes.Remove(name)) return;
			foreach (GameObject go in objects)
				if (!go.destroyed && go.transform.parentTransform is null && go.sceneName == name) QueueDestroy(go);
		}

		static void LoadQueuedScenes()
		{
			while (sceneQueue.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> load = sceneQueue[0];
				sceneQueue.RemoveAt(0);
				if (!builders.TryGetValue(load.Key, out Action build))
				{
					Debug.LogError("Scene '" + load.Key + "' couldn't be loaded: the host has no builder for it.");
					continue;
				}
				if (load.Value == LoadSceneMode.Single)
				{
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && go.transform.parentTransform is null && !go.keep) DestroyNow(go);
					scenes.Clear();
				}
				scenes.Add(load.Key);
				buildingScene = load.Key;
				try { build(); }
				finally { buildingScene = null; }
			}
		}
		#endregion

		#region input
		static void ReadInput()
		{
			HashSet<KeyCode> swap = keys;
			keys = pendingKeys;
			pendingKeys = swap;
			pendingKeys.Clear();
			// A touch reads as down and held for exactly one frame and as released on the next,
			// unlike a real press, which stays held until it is let go.
			mouseUp = touchWasDown;
			mouseDown = mouseHeld = touchPending;
			if (touchPending) mousePosition = touchPoint;
			touchWasDown = touchPending;
			touchPending = false;
		}

		internal static bool KeyIsDown(KeyCode key) { return keys.Contains(key); }
		#endregion
	}
}
