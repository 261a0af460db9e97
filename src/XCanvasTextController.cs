/*
 * Creates a UI Text on a new GameObject under the object named Canvas and forwards setters to it.
 * Only Create assigns text, so an instance added any other way throws in every setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasTextController : MonoBehaviour {
	public Text text { get; private set; }

	public static XCanvasTextController Create() {
		XCanvasTextController instance = new GameObject().AddComponent<XCanvasTextController>();
		instance.text = instance.gameObject.AddComponent<Text>();
		// GameObject.Find returns null when no active Canvas exists, and this line then throws.
		instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
		return instance;
	}

	public void SetText(string value) {
		text.text = value;
	}

	public void SetFont(Font font) {
		text.font = font;
	}

	public void SetFontSize(int fontSize) {
		text.fontSize = fontSize;
	}

	public void SetColor(float r, float g, float b, float a) {
		text.color = XColorHelper.Create(r, g, b, a);
	}

	public void SetRect(Vector2 center, Vector2 size) {
		text.rectTransform.position = center;
		text.rectTransform.sizeDelta = size;
	}

	public void AddOutline(Color color) {
		gameObject.AddComponent<Outline>().effectColor = color;
	}
}
