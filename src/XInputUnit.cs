using UnityEngine;

public class XInputUnit
{
	public enum State
	{
		None,
		Pressed,
		HeldDown,
		Released,
	}

	public XInputController.Type controllerType { get; private set; }
	public int identifier;
	public State state { get; private set; }
	public Vector2 position { get; private set; }
	public double time { get; private set; }

	public XInputUnit(XInputController.Type controllerType)
	{
		this.controllerType = controllerType;
		Reset();
	}

	public bool Valid()
	{
		return state != State.None;
	}

	public void Add(State state, Vector2 position, double time)
	{
		this.state = state;
		this.position = position;
		this.time = time;
	}

	public void Reset()
	{
		state = State.None;
		position = Vector2.zero;
		time = 0.0;
	}
}
