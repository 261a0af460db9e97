// Stand-in for Unity's UnityEngine.Object: a named object that a Destroy marks dead, after which it
// equals null and is false as a bool, as in Unity. Instantiate/Destroy/DontDestroyOnLoad go to Engine.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.destroyed;
			bool yNull = y is null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public override bool Equals(object other) { return other is null ? destroyed : ReferenceEquals(this, other); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T found && !c.destroyed) return found;
			return null;
		}
	}
}
