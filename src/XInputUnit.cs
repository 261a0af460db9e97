/*
 * Holds one input's press state, which is None at start and after Reset; Valid is true for any
 * other state.
 */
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

	public int identifier;
	public State state { get; private set; }

	public XInputUnit(XInputController.Type controllerType)
	{
		Reset();
	}

	public bool Valid()
	{
		return state != State.None;
	}

	public void Add(State state, Vector2 position, double time)
	{
		this.state = state;
	}

	public void Reset()
	{
		state = State.None;
	}
}
