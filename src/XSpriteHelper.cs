/*
 * Static helpers that measure a sprite in pixels, wrap its bounds in an XRect2D, place it on a new
 * GameObject, or cut a sub-sprite out of its texture.
 */
using UnityEngine;

public static class XSpriteHelper
{
	public static Vector2 SpriteSizePixel(Sprite sprite)
	{
		Vector2 spriteSizePixel = sprite.bounds.size;
		spriteSizePixel *= sprite.pixelsPerUnit;
		return spriteSizePixel;
	}

	public static XRect2D SpriteBounds(Sprite sprite)
	{
		return XRect2D.Create(sprite.bounds);
	}

	public static GameObject GenerateGameObjectWithSpriteRenderer(Sprite sprite)
	{
		GameObject gameObject = new GameObject();
		SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
		return gameObject;
	}

	public static Sprite SubSprite(Sprite sprite, float left, float bottom, float width, float height)
	{
		// The rectangle is in texture pixels with its origin at the bottom left. The pivot is the
		// centre, and pixelsPerUnit keeps Sprite.Create's default because none is passed.
		return Sprite.Create(sprite.texture, new Rect(left, bottom, width, height), new Vector2(0.5f, 0.5f));
	}
}
