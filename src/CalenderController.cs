/*
 * Registers itself as the static Current on awake and writes a DateInfo's string form into the
 * first Text found in its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalenderController : XMonoObject {

	public static CalenderController Current;

	public CalenderController ()
	{
	}

	#region XMonoObject

	protected override void OnAwake ()
	{
		base.OnAwake ();

		Current = this;
	}

	#endregion

	public void UpdateDate(DateInfo dateInfo)
	{
		transform.GetComponentInChildren<Text>().text = dateInfo.ToString();
	}
}
