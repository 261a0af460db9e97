/*
 * Moves the map camera either by mouse drag or by a timed glide. An active glide takes precedence
 * over input in the same frame. Drags are clamped so the view stays inside a 960×640 map centred
 * on the starting position. Restoring to the start saves the current position first, so a later
 * restore from backup glides back there. MapController is notified when each glide ends.
 */
using UnityEngine;

public class MapCamera : XMonoObject
{
	public static MapCamera Current;

	const float MapWidth = 960f;
	const float MapHeight = 640f;
	const float AnimationDuration = 0.5f;

	bool playerInput;
	/// <summary>
	/// Kept separate from playerInput, so a lock can be set and released without changing the
	/// caller's on/off choice.
	/// </summary>
	bool playerInputLocked;
	Vector2 initialPosition;
	Vector2 backupPosition;
	Vector2 dragLastPosition;

	bool animating;
	Vector2 animationBeginPosition;
	Vector2 animationEndPosition;
	float animationTime;

	protected override void OnAwake()
	{
		base.OnAwake();
		Current = this;
		playerInput = true;
		playerInputLocked = false;
		initialPosition = transform.localPosition.ToVector2();
		backupPosition = initialPosition;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (animating)
		{
			UpdateAnimation();
		}
		else if (playerInput && !playerInputLocked)
		{
			UpdatePlayerInput();
		}
	}

	#region Input
	public void ProcessPlayerInput(bool process)
	{
		playerInput = process;
	}

	public void ProcessPlayerInputLock()
	{
		playerInputLocked = true;
	}

	public void ProcessPlayerInputUnLock()
	{
		playerInputLocked = false;
	}

	void UpdatePlayerInput()
	{
		Vector2 mousePosition = Input.mousePosition.ToVector2();
		if (Input.GetMouseButtonDown(0))
		{
			dragLastPosition = mousePosition;
		}
		else if (Input.GetMouseButton(0))
		{
			Vector2 position = transform.localPosition.ToVector2();
			// The camera moves opposite to the mouse, so the map appears to follow the drag.
			// Moving the mouse 10 units right shifts the camera 10 units left.
			MoveTo(XVector2Helper.Create(position.x - (mousePosition.x - dragLastPosition.x), position.y - (mousePosition.y - dragLastPosition.y)));
			dragLastPosition = mousePosition;
		}
	}

	void MoveTo(Vector2 position)
	{
		// The limit is half the amount by which the map exceeds the screen, or zero when the
		// screen is larger. A 960-wide map on an 800-wide screen allows 80 either side of the
		// start. On a 1024-wide screen there is no horizontal movement.
		float limitX = System.Math.Max(0f, (MapWidth - Screen.width) / 2f);
		float limitY = System.Math.Max(0f, (MapHeight - Screen.height) / 2f);
		transform.localPosition = XVector2Helper.Create(
			System.Math.Min(initialPosition.x + limitX, System.Math.Max(initialPosition.x - limitX, position.x)),
			System.Math.Min(initialPosition.y + limitY, System.Math.Max(initialPosition.y - limitY, position.y)));
	}
	#endregion

	#region Animation
	public void RestoreCameraWithInitialData()
	{
		// The current position is saved before gliding home, so RestoreCameraWithBackupData can
		// return to it.
		backupPosition = transform.localPosition.ToVector2();
		StartAnimation(initialPosition);
	}

	public void RestoreCameraWithBackupData()
	{
		StartAnimation(backupPosition);
	}

	void StartAnimation(Vector2 destination)
	{
		animationBeginPosition = transform.localPosition.ToVector2();
		animationEndPosition = destination;
		animationTime = 0f;
		animating = true;
	}

	void UpdateAnimation()
	{
		animationTime += Time.deltaTime;
		// The rate runs linearly from 0 to 1 over half a second and is capped at 1. After 0.25 s
		// the camera is halfway. The final frame lands exactly on the end position before
		// MapController is notified.
		float rate = System.Math.Min(1f, animationTime / AnimationDuration);
		transform.localPosition = XVector2Helper.Create(
			animationBeginPosition.x + (animationEndPosition.x - animationBeginPosition.x) * rate,
			animationBeginPosition.y + (animationEndPosition.y - animationBeginPosition.y) * rate);
		if (rate >= 1f)
		{
			animating = false;
			MapController.Current.OnCameraAnimationFinished();
		}
	}
	#endregion
}
