/*
 * Wraps one AudioSource and tracks its state with two flags, wasPlaying and paused, instead of
 * asking the source. Finished, stopped and paused events go to the listener that Initialize
 * registers. Stop, Pause and a clip that ends all call that listener directly, so Initialize must
 * come first.
 */
using UnityEngine;

public class XSoundController : XMonoObject
{
	public AudioClip audioClip { get; private set; }
	AudioSource audioController;

	bool wasPlaying;
	bool paused;

	EventListener eventListener;

	protected override void OnAwake ()
	{
		base.OnAwake();
		audioController = gameObject.AddComponent<AudioSource>();
		wasPlaying = false;
		paused = false;
	}

	//---

	public void Initialize(XSoundManager soundManager)
	{
		AttachTo(soundManager);
		
		RegisterEventListener(soundManager);
	}

	void RegisterEventListener(EventListener eventListener)
	{
		this.eventListener = eventListener;
	}

	public void SetAudioClip(AudioClip audioClip)
	{
		this.audioClip = audioClip;
		audioController.clip = this.audioClip;
	}

	//---

	public bool Playing()
	{
		// Playing means started and not paused. Paused further down only counts after a start, so
		// a controller that never played reports neither state.
		if (paused)
		{
			return false;
		}

		return wasPlaying;
	}

	public void Play()
	{
		Play(false);
	}

	public void Play(bool loop)
	{
		audioController.loop = loop;
		audioController.Play();
		wasPlaying = true;
		paused = false;
	}

	public void Stop()
	{
		audioController.Stop();
		wasPlaying = false;
		paused = false;

		eventListener.XSoundController_Event_Stopped(this);
	}

	public void Pause()
	{
		if (!Playing())
		{
			return;
		}

		audioController.Pause();
		// Pause only acts while playing, so pausing twice raises only one Paused event.
		paused = true;

		eventListener.XSoundController_Event_Paused(this);
	}

	public bool Paused()
	{
		if (!wasPlaying)
		{
			return false;
		}

		return paused;
	}

	//---

	protected override void OnUpdate ()
	{
		base.OnUpdate();

		// When a non-looping clip ends, AudioSource.isPlaying turns false. This branch clears
		// wasPlaying so Finished is raised once, not on every frame.
		if (wasPlaying == true && !paused) //싫행상태의 이벤트만 수신한다
		{
			if (audioController.isPlaying != true)
			{
				wasPlaying = false;
				eventListener.XSoundController_Event_Finished(this);
			}
		}
	}

	//## Interface ##//

	public interface EventListener
	{
		void XSoundController_Event_Finished(XSoundController controller);

		void XSoundController_Event_Stopped(XSoundController controller);

		void XSoundController_Event_Paused(XSoundController controller);
	}
}
