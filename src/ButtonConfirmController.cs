/*
 * Connects a button labelled "Confirm" to a single registered listener. Awake sets the label,
 * publishes the instance as Current and starts it hidden. Open and Close toggle visibility. Clicks
 * are ignored until a listener is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonConfirmController : XMonoObject
{
	public interface EventListener
	{
		void ButtonConfirmController_Event_Clicked(ButtonConfirmController controller);
	}

	public static ButtonConfirmController Current;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		GetComponentInChildren<Text>().text = "Confirm";

		Active(false);
	}

	#endregion

	public void RegisterEventListener(EventListener eventListener)
	{
		// Only one listener is kept, so a second registration replaces the first.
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
			eventListener.ButtonConfirmController_Event_Clicked(this);
		}
	}

	#endregion
}
