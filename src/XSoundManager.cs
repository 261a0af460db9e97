/*
 * Plays registered clips by integer id from a pool of at most 32 sound controllers. Every created
 * controller stays in soundControllerList and also sits in either the playing list or the idle
 * list. Play moves a controller to the playing list, and the Finished and Stopped callbacks move
 * it back to idle. When no controller is idle and the cap is reached, the oldest playing one is
 * taken over. Muting stops all playback and makes Play return null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class XSoundManager : XSingletonMonoObject<XSoundManager>, XSoundController.EventListener
{
	static int MaxSoundSourceCount = 32;

	Dictionary<int, AudioClip> audioClipDictionary;
	
	List<XSoundController> soundControllerList;
	List<XSoundController> playingSoundControllerList;
	List<XSoundController> idleSoundControllerList;

	bool mute;

	//---

	protected override void OnAwake ()
	{
		base.OnAwake();

		audioClipDictionary = new Dictionary<int, AudioClip>();
		soundControllerList = new List<XSoundController>();
		playingSoundControllerList = new List<XSoundController>();
		idleSoundControllerList = new List<XSoundController>();

		mute = false;
	}

	public void RegisterAudioClip(int audioClipIdentifier, AudioClip audioClip)
	{
		// Dictionary.Add throws if the id is already registered.
		audioClipDictionary.Add(audioClipIdentifier, audioClip);
	}

	//---

	public bool Mute()
	{
		return mute;
	}

	public void Mute(bool mute)
	{
		if (mute == true)
		{
			Stop();
		}
		else
		{
		}

		this.mute = mute;
	}

	public void Stop()
	{
		// Each controller's Stop calls back into XSoundController_Event_Stopped, which removes it
		// from playingSoundControllerList. Looping over a clone avoids changing the list while it
		// is being enumerated.
		List<XSoundController> playingControllerList = playingSoundControllerList.Clone();
		foreach (var soundController in playingControllerList)
		{
			soundController.Stop();
		}
	}

	public void Stop(int audioClipIdentifier)
	{
		List<XSoundController> playingControllerList = playingSoundControllerList.Clone();
		// The indexer throws KeyNotFoundException for an unregistered id; Play and Playing behave
		// the same way.
		AudioClip audioClip = audioClipDictionary[audioClipIdentifier];
		foreach (var soundController in playingControllerList)
		{
			if (soundController.audioClip == audioClip)
			{
				soundController.Stop();
			}
		}
	}

	public XSoundController Play(int audioClipIdentifier, bool loop)
	{
		if (mute == true)
		{
			return null;
		}

		AudioClip audioClip = audioClipDictionary[audioClipIdentifier];

		XSoundController soundController = GetUsableSoundController();
		soundController.SetAudioClip(audioClip);

		// A controller taken from the playing list is stopped first, which moves it to idle. The
		// two lines after that then move it back to playing. The taken-over controller goes from
		// the front of the playing list to the end, so it now counts as the newest.
		if (soundController.Playing() == true || soundController.Paused() == true)
		{
			soundController.Stop();
		}

		playingSoundControllerList.Add(soundController);
		idleSoundControllerList.Remove(soundController);

		soundController.Play(loop);

		return soundController;
	}

	public XSoundController Play(int audioClipIdentifier)
	{
		return Play(audioClipIdentifier, false);
	}

	public bool Playing(int audioClipIdentifier)
	{
		AudioClip audioClip = audioClipDictionary[audioClipIdentifier];

		foreach (var playingController in playingSoundControllerList)
		{
			if (playingController.audioClip == audioClip)
			{
				return true;
			}
		}

		return false;
	}

	//---

	XSoundController GetUsableSoundController()
	{
		// Three fallbacks in turn: an idle controller, then a new one if under the cap, then the
		// oldest playing one. With 32 controllers all busy, the 33rd Play cuts off whichever one
		// was started earliest and is still in the playing list.
		XSoundController soundController = GetIdleSoundController();

		if (soundController == null)
		{
			soundController = CreateNewSoundController();
		}

		if (soundController == null)
		{
			soundController = GetOldestPlayingSoundController();
		}

		return soundController;
	}

	XSoundController GetIdleSoundController()
	{
		if (idleSoundControllerList.Count > 0)
		{
			// The controller stays in the idle list until Play removes it.
			return idleSoundControllerList.FirstItem();
		}

		return null;
	}

	XSoundController GetOldestPlayingSoundController()
	{
		if (playingSoundControllerList.Count == 0)
		{
			return null;
		}

		return playingSoundControllerList.FirstItem();
	}

	XSoundController CreateNewSoundController()
	{
		// The cap counts every controller ever created, because nothing is removed from
		// soundControllerList.
		if (MaxSoundSourceCount <= soundControllerList.Count)
		{
			return null;
		}

		GameObject soundControllerObject = new GameObject();
		XSoundController soundController = soundControllerObject.AddComponent<XSoundController>();
		soundController.Initialize(this);

		soundControllerList.Add(soundController);
		idleSoundControllerList.Add(soundController);

		return soundController;
	}

	//## interface ##//

	public void XSoundController_Event_Finished(XSoundController controller)
	{
		playingSoundControllerList.Remove(controller);
		idleSoundControllerList.Add(controller);
	}

	public void XSoundController_Event_Stopped(XSoundController controller)
	{
		playingSoundControllerList.Remove(controller);
		// Stop can also be called on a controller that is already idle, so this add skips
		// duplicates.
		idleSoundControllerList.AddIfDoesNotContain(controller);
	}

	/// <summary>
	/// Paused controllers stay in the playing list. Playing(id) still returns true for them, and
	/// they can be taken over as the oldest.
	/// </summary>
	public void XSoundController_Event_Paused(XSoundController controller)
	{
	}
}
