/*
 * Builds Vector2 values; the one-argument form sets both components to the same value.
 */
using UnityEngine;

public static class XVector2Helper
{
	public static Vector2 Create(float value)
	{
		return new Vector2(value, value);
	}

	public static Vector2 Create(float x, float y)
	{
		return new Vector2(x, y);
	}
}
