/*
 * Shows a flag: TurnOn activates the object and sets its sprite, and TurnOff hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationFlagController : XMonoObject
{
	public void TurnOn(Sprite flagSprite)
	{
		gameObject.SetActive(true);
		GetComponent<Image>().sprite = flagSprite;
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
