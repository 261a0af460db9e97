/*
 * Toggles input on one GameObject only, not on its children: its Buttons' interactable flag and
 * whether its Images catch raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public static class XUnityUIObjectHelper
{
	public static void InteractUserInput(GameObject gameObject, bool interactable)
	{
		foreach (Button button in gameObject.GetComponents<Button>())
		{
			button.interactable = interactable;
		}
	}

	public static void BlockUserInput(GameObject gameObject, bool blockUserInput)
	{
		foreach (Image image in gameObject.GetComponents<Image>())
		{
			image.raycastTarget = blockUserInput;
		}
	}
}
