/*
 * Connects a button labelled "Option" to a single registered listener. Awake sets the label,
 * publishes the instance as Current and hides it. Open and Close only toggle visibility. A click
 * reaches the listener only if one is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOptionController : XMonoObject
{
	public interface EventListener
	{
		void ButtonOptionController_Event_Clicked(ButtonOptionController controller);
	}

	public static ButtonOptionController Current;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		GetComponentInChildren<Text>().text = "Option";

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
			eventListener.ButtonOptionController_Event_Clicked(this);
		}
	}

	#endregion
}
