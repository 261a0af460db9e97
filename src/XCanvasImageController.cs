/*
 * Wraps a UI Image on its own GameObject, parented to the object named Canvas, with helpers for
 * colour, opacity, placement, mirroring, input handling and removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasImageController : MonoBehaviour {
	public Image image { get; private set; }

	public static XCanvasImageController Create() {
		XCanvasImageController instance = new GameObject().AddComponent<XCanvasImageController>();
		instance.image = instance.gameObject.AddComponent<Image>();
		// A GameObject named Canvas must exist in the scene, otherwise Find returns null and this
		// line throws.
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

	public float GetOpacity() {
		return image.color.a;
	}

	public void SetRectScreen() {
		// Centres the image on the screen and sizes it to the full screen in pixels.
		SetRect(XVector2Helper.Create(Screen.width / 2f, Screen.height / 2f), XVector2Helper.Create(Screen.width, Screen.height));
	}

	public void SetRect(Vector2 center, Vector2 size) {
		image.rectTransform.position = center;
		// sizeDelta equals the size only while the anchors meet at one point, as they do by
		// default.
		image.rectTransform.sizeDelta = size;
	}

	public void FlipHorizontal() {
		// Negates the x scale, so a second call restores the original orientation.
		image.transform.localScale = new Vector3(image.transform.localScale.x * -1f, image.transform.localScale.y, image.transform.localScale.z);
	}

	public void FlipVertical() {
		image.transform.localScale = new Vector3(image.transform.localScale.x, image.transform.localScale.y * -1f, image.transform.localScale.z);
	}

	public void InteractUserInput(bool interactable) {
		XUnityUIObjectHelper.InteractUserInput(gameObject, interactable);
	}

	public void BlockUserInput(bool blockUserInput) {
		XUnityUIObjectHelper.BlockUserInput(gameObject, blockUserInput);
	}

	public void Release() {
		// Unparenting first removes the object from the canvas at once, because Destroy takes
		// effect only at the end of the frame.
		gameObject.transform.SetParent(null);
		Object.Destroy(gameObject);
	}
}
