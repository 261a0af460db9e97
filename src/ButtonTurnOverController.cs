/*
 * Connects a button labelled "Turn Over" to a single registered listener. Awake sets the label,
 * publishes the instance as Current and starts it hidden. Open and Close toggle visibility. Clicks
 * do nothing while no listener is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTurnOverController : XMonoObject
{
	public interface EventListener
	{
		void ButtonTurnOverController_Event_Clicked(ButtonTurnOverController controller);
	}

	public static ButtonTurnOverController Current;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		GetComponentInChildren<Text>().text = "Turn Over";

		Active(false);
	}

	#endregion

	public void RegisterEventListener(EventListener eventListener)
	{
		// Only one listener is kept, so a later registration overrides the earlier one.
		this.eventListener = eventListener;
	}

	public void Open()
	{
		Active(true);
	}

	public void Close()
	{
		Active(false);
	}

	#region UI OnClick Event

	public void OnButtonClicked()
	{
		if (eventListener != null)
		{
			eventListener.ButtonTurnOverController_Event_Clicked(this);
		}
	}

	#endregion
}
