/*
 * Keeps a static reference to the action point panel, hides it on awake, and shows it with the
 * count written into the first Text found in its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionPointController : XMonoObject
{
	public static ActionPointController Current;

	public ActionPointController ()
	{
	}

	#region XMonoObject

	protected override void OnAwake ()
	{
		base.OnAwake ();

		Current = this;

		Active(false);
	}

	#endregion

	public void Open(int actionPoint)
	{
		Active(true);
		transform.GetComponentInChildren<Text>().text = "Action Point : " + actionPoint;
	}

	public void Close()
	{
		Active(false);
	}

}
