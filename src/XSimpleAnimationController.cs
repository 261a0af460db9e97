/*
 * Plays a sprite sequence on the Image of the same object, spreading spriteArray evenly over
 * playTime seconds and then looping or stopping at the end. It can also hide the Image whenever no
 * animation is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class XSimpleAnimationController : XMonoObject {
	public Sprite[] spriteArray;
	public float playTime;
	public float currentPlayTime;
	public bool repeat;
	public bool active;
	public bool disableImageComponentWhenIdle;

	private Image image;

	protected override void OnAwake() {
		base.OnAwake();
		image = GetComponent<Image>();
		if (image == null) {
			Debug.LogError("XSimpleAnimationController needs Image component!");
		}

		if (disableImageComponentWhenIdle) {
			image.enabled = false;
		}
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		if (!active) {
			return;
		}

		if (!image.enabled) {
			image.enabled = true;
		}

		// Each sprite gets an equal share of the time; for example, 4 sprites over 1 second give
		// 0.25 seconds each, so at 0.6 seconds index 2 is shown.
		float timePerFrame = playTime / spriteArray.Length;
		if (currentPlayTime >= playTime) {
			if (!repeat) {
				Stop();
				return;
			}
			// Wraps the time back into the cycle, so an overshoot to 1.1 seconds on a 1-second
			// clip restarts at 0.1.
			currentPlayTime = currentPlayTime % playTime;
		}
		int indexSprite = (int)(currentPlayTime / timePerFrame);
		image.sprite = spriteArray[indexSprite];
		// Time advances after the sprite is chosen, so each frame shows the sprite for the time
		// before this update.
		currentPlayTime += Time.deltaTime;
	}

	private void UpdateContents() {
		float timePerFrame = playTime / spriteArray.Length;
		int indexSprite = (int)(currentPlayTime / timePerFrame);
		image.sprite = spriteArray[indexSprite];
	}

	public void Play(Sprite[] spriteArray, float playTime, bool repeat) {
		this.spriteArray = spriteArray;
		this.playTime = playTime;
		this.repeat = repeat;
		Play();
	}

	public void Play() {
		active = true;
		image.enabled = true;
		currentPlayTime = 0f;
		UpdateContents();
	}

	public void Stop() {
		active = false;
		currentPlayTime = 0f;

		if (disableImageComponentWhenIdle) {
			image.enabled = false;
		}
	}
}
