/*
 * Drops z from a Vector3, keeping x and y.
 */
using UnityEngine;

public static class XVector3Extension
{
	public static Vector2 ToVector2(this Vector3 thisVector3)
	{
		return new Vector2(thisVector3.x, thisVector3.y);
	}
}
