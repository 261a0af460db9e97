/*
 * Transform helpers: breadth-first search for a named descendant, listing and destroying children,
 * reparenting that keeps local scale, and scaling a size into local units.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XTransformExtension
{
	public static Transform FindChildRecursively(this Transform thisTransform, string name)
	{
		List<Transform> transformList = thisTransform.GetChildren();
		while (transformList.Count > 0)
		{
			Transform childTransform = transformList.FirstItem();
			transformList.RemoveFirstItem();
			if (childTransform.name == name)
			{
				return childTransform;
			}
			// Appending children at the end makes the search breadth-first, so the shallowest
			// match wins.
			transformList.Add(childTransform.GetChildren());
		}
		// Reached only when no descendant has the name, so Find's path form, such as a/b, gets a
		// last try.
		return thisTransform.Find(name);
	}

	public static List<Transform> GetChildren(this Transform thisTransform)
	{
		List<Transform> children = new List<Transform>();
		for (int childIndex = 0; childIndex < thisTransform.childCount; childIndex++)
		{
			children.Add(thisTransform.GetChild(childIndex));
		}
		return children;
	}

	public static void DestroyChildren(this Transform thisTransform)
	{
		foreach (Transform childTransform in thisTransform.GetChildren())
		{
			// Destroy is deferred to the end of the frame, so childCount still counts these
			// children right after the call.
			Object.Destroy(childTransform.gameObject);
		}
	}

	public static void AttachTo(this Transform thisTransform, Transform parent)
	{
		Vector3 savedLocalScale = thisTransform.localScale;
		thisTransform.SetParent(parent);
		thisTransform.localScale = savedLocalScale;
	}

	public static Vector2 LocalSize(this Transform thisTransform, Vector2 size)
	{
		return new Vector2(size.x / thisTransform.lossyScale.x, size.y / thisTransform.lossyScale.y);
	}
}
