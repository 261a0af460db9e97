// Stand-in for Unity's Transform and RectTransform: a parent, children, a local position and scale
// (no rotation). Every GameObject's transform is a RectTransform, whose anchoredPosition is its local
// x, y. Find/FindChild make a missing child (active, empty, with that name): the scene and prefab files
// that would hold it are not written.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		internal Transform() { }

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 lossyScale
		{
			get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale, localPosition); }
		}

		static Vector3 Divide(Vector3 a, Vector3 b, Vector3 fallback)
		{
			return new Vector3(b.x != 0 ? a.x / b.x : fallback.x, b.y != 0 ? a.y / b.y : fallback.y, b.z != 0 ? a.z / b.z : fallback.z);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentTransform) || destroyed) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 worldPosition = position, worldScale = lossyScale;
			if (!(parentTransform is null)) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (!(parent is null)) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				localScale = parent is null ? worldScale : Divide(worldScale, parent.lossyScale, localScale);
			}
			Engine.HierarchyChanged(gameObject, was);
		}

		/// <summary>
		/// Unity's Find returns null when no child matches the path. This stub instead walks the
		/// path one part at a time and creates and parents each missing part, so the lookup never
		/// returns null.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.children)
					if (child.gameObject.name == part) { found = child; break; }
				if (found is null)
				{
					found = new GameObject(part).transform;
					found.SetParent(t, false);
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
