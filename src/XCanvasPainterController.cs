/*
 * Creates a UI Image on a new GameObject under the object named Canvas, sets its colour, opacity
 * and screen rectangle, and destroys it on Release.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasPainterController : MonoBehaviour {
	public Image image { get; private set; }

	public static XCanvasPainterController Create() {
		XCanvasPainterController instance = new GameObject().AddComponent<XCanvasPainterController>();
		instance.image = instance.gameObject.AddComponent<Image>();
		instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
		return instance;
	}

	public void SetColor(Color color) {
		image.color = color;
	}

	public void SetColor(float r, float g, float b, float a) {
		image.color = XColorHelper.Create(r, g, b, a);
	}

	public void SetOpacity(float opacity) {
		image.color = XColorHelper.Create(image.color, opacity);
	}

	public void SetRectScreen() {
		// Centres the image at half the screen size and stretches it to the full screen in pixels.
		SetRect(XVector2Helper.Create(Screen.width / 2f, Screen.height / 2f), XVector2Helper.Create(Screen.width, Screen.height));
	}

	public void SetRect(Vector2 center, Vector2 size) {
		image.rectTransform.position = center;
		image.rectTransform.sizeDelta = size;
	}

	public void Release() {
		// The object is detached before Destroy, which is deferred to the end of the frame.
		gameObject.transform.SetParent(null);
		Object.Destroy(gameObject);
	}
}
