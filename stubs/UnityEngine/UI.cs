// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button and Outline hold what the scripts set
// and draw nothing; Engine.ScreenText shows the active Texts, and the host's click invokes Button.onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public sealed class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public sealed class Button : MonoBehaviour
	{
		public sealed class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call) { listeners.Add(call); }
			public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public bool interactable { get; set; } = true;
	}

	public sealed class Outline : MonoBehaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
	}
}
