/*
 * Projects Bounds onto the XY plane as a Rect and drops z; for example, center (2,3) with extents
 * (1,0.5) gives x 1, y 2.5, width 2 and height 1.
 */
using UnityEngine;

public static class XBoundsExtension {
	public static Rect ToRect(this Bounds thisBounds) {
		Rect rect = new Rect();
		rect.Set(
			thisBounds.center.x - thisBounds.extents.x,
			thisBounds.center.y - thisBounds.extents.y,
			thisBounds.extents.x * 2,
			thisBounds.extents.y * 2);
		return rect;
	}
}
