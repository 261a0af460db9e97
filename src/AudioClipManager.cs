/*
 * Registers the scene's audio clips with the shared XSoundManager on awake, then forwards play,
 * query and stop requests to it by clip index. An AudioClipIdentifier cast to int is the
 * registration index, so audioClipArray must list its clips in enum order. Registration is skipped
 * when the same manager was already filled. The mute state follows the OptionManager's sound flag
 * on every awake.
 */
using UnityEngine;

public class AudioClipManager : XMonoObject
{
	public enum AudioClipIdentifier
	{
		MenuBackground,
		UISelect,
		UICancel,
		UICostPanel,
		BattlePrepare,
		BattleOnMap,
		BattleAttack,
		BattleWin,
		BattleLose,
		EventGood,
		EventBad,
		EndingGood,
		EndingBad,
	}

	public static AudioClipManager Current = null;

	// one clip per identifier, in the order of AudioClipIdentifier
	public AudioClip[] audioClipArray;

	/// <summary>
	/// This is static, so it outlives the component: a later awake against the same manager does
	/// not register the clips again, while a different manager instance gets them afresh.
	/// </summary>
	static XSoundManager registeredSoundManager = null;

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		XSoundManager soundManager = XSingletonMonoObject<XSoundManager>.Instance;
		if (registeredSoundManager != soundManager)
		{
			for (int clipIndex = 0; clipIndex < audioClipArray.Length; clipIndex++)
			{
				soundManager.RegisterAudioClip(clipIndex, audioClipArray[clipIndex]);
			}
			registeredSoundManager = soundManager;
		}

		soundManager.Mute(!XSingletonMonoObject<OptionManager>.Instance.sound);
	}

	public XSoundController Play(AudioClipIdentifier identifier)
	{
		return XSingletonMonoObject<XSoundManager>.Instance.Play((int)identifier);
	}

	public XSoundController Play(AudioClipIdentifier identifier, bool loop)
	{
		return XSingletonMonoObject<XSoundManager>.Instance.Play((int)identifier, loop);
	}

	public bool Playing(AudioClipIdentifier identifier)
	{
		return XSingletonMonoObject<XSoundManager>.Instance.Playing((int)identifier);
	}

	public void Stop()
	{
		XSingletonMonoObject<XSoundManager>.Instance.Stop();
	}

	public void Stop(AudioClipIdentifier identifier)
	{
		XSingletonMonoObject<XSoundManager>.Instance.Stop((int)identifier);
	}
}
