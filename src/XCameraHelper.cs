/*
 * Returns the Camera on the first object tagged MainCamera.
 */
using UnityEngine;

public class XCameraHelper {
	public static Camera MainCamera() {
		GameObject go = GameObject.FindWithTag("MainCamera");
		return go.GetComponent<Camera>();
	}
}
