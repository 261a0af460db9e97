/*
 * Shows one message at a time in a bar. It starts hidden, Open shows it and writes the message
 * into the first Text component below it, and Close hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBarController : XMonoObject
{
	public static MessageBarController Current;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	public void Open(string message)
	{
		Active(true);
		transform.GetComponentInChildren<Text>().text = message;
	}

	public void Close()
	{
		Active(false);
	}
}
