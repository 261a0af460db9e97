/*
 * A rectangle kept as its left-bottom corner plus a size, built from Bounds or turned in place
 * from screen into world space through the main camera.
 */
using UnityEngine;

public struct XRect2D
{
	public Vector2 leftBottom;
	public Vector2 size;

	public static XRect2D Create(Bounds bounds)
	{
		XRect2D rect;
		rect.leftBottom = new Vector2(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y);
		rect.size = new Vector2(bounds.extents.x * 2, bounds.extents.y * 2);
		return rect;
	}

	public void ConvertToWorldCoordinate()
	{
		Camera camera = XCameraHelper.MainCamera();
		Vector3 worldLeftBottom = camera.ScreenToWorldPoint(leftBottom);
		// Mapping both corners makes size the world-space span.
		Vector3 worldRightTop = camera.ScreenToWorldPoint(leftBottom + size);
		leftBottom = worldLeftBottom;
		size = worldRightTop - worldLeftBottom;
	}
}
