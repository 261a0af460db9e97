/*
 * Shortcuts for reading the base layer's current state and for finding clips on an Animator's
 * controller.
 */
using UnityEngine;

public static class XAnimatorExtension {
	/// <summary>
	/// Returns normalized time, not seconds: the integer part counts completed loops, so 1.5 is
	/// halfway through the second loop.
	/// </summary>
	public static float CurrentPlaybackTime(this Animator thisAnimator) {
		return thisAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}

	public static float CurrentAnimationLength(this Animator thisAnimator) {
		return thisAnimator.GetCurrentAnimatorStateInfo(0).length;
	}

	public static AnimationClip GetClip(this Animator thisAnimator, int indexClip) {
		return thisAnimator.runtimeAnimatorController.animationClips[indexClip];
	}

	/// <summary>
	/// Uses an exact, case-sensitive name match and returns null when no clip has that name.
	/// </summary>
	public static AnimationClip GetClip(this Animator thisAnimator, string clipName) {
		foreach (AnimationClip i in thisAnimator.runtimeAnimatorController.animationClips) {
			if (i.name.Equals(clipName)) {
				return i;
			}
		}
		return null;
	}
}
