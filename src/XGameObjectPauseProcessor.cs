/*
 * Keeps the GameObject passed to its constructor in a private field.
 */
using UnityEngine;

public class XGameObjectPauseProcessor
{
	GameObject gameObject;

	public XGameObjectPauseProcessor(GameObject gameObject)
	{
		this.gameObject = gameObject;
	}
}
