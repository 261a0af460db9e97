/*
 * Shows a frames-per-second label on a UI canvas. Generate puts this component on a new GameObject
 * and sets up the label. Update counts frames and recomputes fps once every 1/updateRate seconds,
 * then rewrites the text.
 */
using UnityEngine;

public class XFPSRenderer : MonoBehaviour
{
	public float fps { get; private set; }

	int frameCount;
	float dt;
	float updateRate = 1.0f;
	
	public XCanvasTextController textController;

	public static Font sharedFont = null;

	public static XFPSRenderer Generate(Vector2 positionLeftTop)
	{
		return new GameObject().AddComponent<XFPSRenderer>().Initialize(positionLeftTop);
	}

	XFPSRenderer Initialize(Vector2 positionLeftTop)
	{
		// The font size scales with screen width: a 1080-pixel-wide screen gives 1080/27 = 40. The
		// label box is 20% of the width and 1.2 lines tall.
		int textSize = (int) (Screen.width / 27f);
		
		Vector2 textSizeOnCanvas = XVector2Helper.Create(Screen.width*0.2f, textSize * 1.2f);

		textController = XCanvasTextController.Create();

		textController.SetFont(sharedFont);
		textController.text.alignment = TextAnchor.UpperLeft;
		textController.SetFontSize(textSize);
		textController.SetColor(0f, 220f/255f, 1f, 1f);
		// SetRect receives the box centre, which is half the box size right of and below the given
		// left-top point.
		textController.SetRect(XVector2Helper.Create(positionLeftTop.x+textSizeOnCanvas.x*0.5f, positionLeftTop.y-textSizeOnCanvas.y*0.5f), textSizeOnCanvas);

		UpdateFpsText();

		textController.AddOutline(XColorHelper.Create(7f/255f, 30f/255f, 30f/255f, 1f));

		return this;
	}
	
	void Awake() 
	{
		fps = 0.0f;
	}

	void Update() 
	{
		++frameCount;
		dt += Time.deltaTime;
		// Subtracting the interval instead of zeroing dt carries the overshoot into the next
		// window. For example, 61 frames in 1.02 s gives fps ≈ 59.8, and dt restarts at 0.02.
		if (dt > 1.0 / updateRate)
		{
			fps = frameCount / dt ;
			frameCount = 0;
			dt -= 1.0f/updateRate;
			UpdateFpsText();
		}
	}

	void UpdateFpsText()
	{
		string text = "Fps : ";

		textController.SetText(text.Append(fps.ToString()));
	}
}
