/*
 * Extension methods that give a sprite's size in world units, in pixels (world size times
 * pixelsPerUnit), or in world units scaled by a transform's lossy scale.
 */
using UnityEngine;

public static class XSpriteExtension
{
	public static Vector2 SizePixel(this Sprite thisSprite)
	{
		return XVector2Helper.Create(thisSprite.SizeWidthPixel(), thisSprite.SizeHeightPixel());
	}

	public static float SizeWidthPixel(this Sprite thisSprite)
	{
		float sizeX = thisSprite.bounds.size.x;
		// For example, a width of 2.56 units at 100 pixels per unit gives 256 pixels.
		sizeX *= thisSprite.pixelsPerUnit;
		return sizeX;
	}

	public static float SizeHeightPixel(this Sprite thisSprite)
	{
		float sizeY = thisSprite.bounds.size.y;
		sizeY *= thisSprite.pixelsPerUnit;
		return sizeY;
	}

	public static Vector2 Size(this Sprite thisSprite)
	{
		return XVector2Helper.Create(thisSprite.SizeWidth(), thisSprite.SizeHeight());
	}

	public static float SizeWidth(this Sprite thisSprite)
	{
		return thisSprite.bounds.size.x;
	}

	public static float SizeHeight(this Sprite thisSprite)
	{
		return thisSprite.bounds.size.y;
	}

	public static Vector2 Size(this Sprite thisSprite, Transform transform)
	{
		Vector2 size = thisSprite.Size();
		// lossyScale includes parent scaling, so a sprite 2 units wide under parents that scale x
		// by 3 reports a width of 6.
		return XVector2Helper.Create(size.x * transform.lossyScale.x, size.y * transform.lossyScale.y);
	}
}
