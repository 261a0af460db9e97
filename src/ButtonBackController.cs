/*
 * Connects a button labelled "Back" to a single registered listener. Awake sets the label,
 * publishes the instance as Current and hides it. Open and Close toggle visibility. A click is
 * dropped while no listener is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBackController : XMonoObject
{
	public interface EventListener
	{
		void ButtonBackController_Event_Clicked(ButtonBackController controller);
	}

	public static ButtonBackController Current;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		GetComponentInChildren<Text>().text = "Back";

		Active(false);
	}

	#endregion

	public void RegisterEventListener(EventListener eventListener)
	{
		// Only one listener is kept, so registering again replaces the earlier one.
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
			eventListener.ButtonBackController_Event_Clicked(this);
		}
	}

	#endregion
}
