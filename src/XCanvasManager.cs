/*
 * Caches the scene's Canvas and clears the cache on each level load, so GetCanvas searches the new
 * scene; it also reports the pixel size of a canvas found by name.
 */
using UnityEngine;

public class XCanvasManager : XSingleton<XCanvasManager> {
	private Canvas m_canvas;

	void Start() {
		name = "XCanvasManager";
	}

	void OnLevelWasLoaded(int level) {
		m_canvas = null;
	}

	public Canvas GetCanvas() {
		if (m_canvas == null) {
			m_canvas = GameObject.FindObjectOfType<Canvas>();
		}
		return m_canvas;
	}

	public Vector2 CanvasSize(string canvasName) {
		Canvas canvas = GameObject.Find(canvasName).GetComponent<Canvas>();
		Vector2 size;
		size.x = canvas.pixelRect.width;
		size.y = canvas.pixelRect.height;
		return size;
	}
}
