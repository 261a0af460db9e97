/*
 * Builds Colors; the RGB form gives alpha 1, and the Color form keeps RGB with a new alpha.
 */
using UnityEngine;

public static class XColorHelper
{
	public static Color Create(float r, float g, float b)
	{
		return new Color(r, g, b);
	}

	public static Color Create(float r, float g, float b, float a)
	{
		return new Color(r, g, b, a);
	}

	public static Color Create(Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}
}
