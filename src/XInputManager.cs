/*
 * Singleton that makes a mouse input controller on Awake, updates it on every update, and asks it
 * whether input is valid.
 */
using UnityEngine;

public class XInputManager : XSingletonMonoObject<XInputManager>
{
	XInputController inputController;

	protected override void OnAwake()
	{
		base.OnAwake();
		inputController = new XInputControllerMouse(XInputController.Type.Mouse);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		inputController.OnUpdate();
	}

	public bool Valid()
	{
		return inputController.Valid();
	}
}
