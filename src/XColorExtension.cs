/*
 * Gives a copy of a Color with its alpha replaced, through XColorHelper.
 */
using UnityEngine;

public static class XColorExtension
{
	public static Color Create(this Color thisColor, float alpha)
	{
		return XColorHelper.Create(thisColor, alpha);
	}
}
