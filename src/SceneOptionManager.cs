/*
 * Drives the options screen by editing the OptionManager singleton's fields in place and
 * refreshing every button label after each change. Toggles flip their booleans. The speed button
 * steps the value up and wraps to the minimum past the maximum, and the sound toggle also mutes or
 * unmutes the sound manager. Changes reach the save file only on leaving through the on-screen or
 * device back button. Both save, play a cancel sound and pop the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneOptionManager : XScene<SceneOptionManager>
{
	protected override void OnAwake()
	{
		base.OnAwake();
		UpdateButtonText();
	}
	
	/// <summary>
	/// Labels are found by child object name on each call and rebuilt from the current option
	/// values. Every handler that changes an option must call this, or the labels fall out of sync.
	/// </summary>
	void UpdateButtonText()
	{
		string playerAIAnimationText = "Player AI Animation : ";
		if(XSingletonMonoObject<OptionManager>.Instance.playerAIAnimation)
		{
			playerAIAnimationText += "On";
		}
		else
		{
			playerAIAnimationText += "Off";
		}
		transform.FindChildRecursively("ButtonPlayerAIAnimation").GetComponentInChildren<Text>().text = playerAIAnimationText;
		
		string enemyAIAnimationText = "Enemy AI Animation : ";
		if(XSingletonMonoObject<OptionManager>.Instance.enemyAIAnimation)
		{
			enemyAIAnimationText += "On";
		}
		else
		{
			enemyAIAnimationText += "Off";
		}
		transform.FindChildRecursively("ButtonEnemyAIAnimation").GetComponentInChildren<Text>().text = enemyAIAnimationText;		
		
		string aiAnimationSpeedText = "AI Animation Speed : ";
		aiAnimationSpeedText += XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed.ToString();
		transform.FindChildRecursively("ButtonAIAnimationSpeed").GetComponentInChildren<Text>().text = aiAnimationSpeedText;
		
		string soundText = "Sound : ";
		if(XSingletonMonoObject<OptionManager>.Instance.sound)
		{
			soundText += "On";
		}
		else
		{
			soundText += "Off";
		}
		transform.FindChildRecursively("ButtonSound").GetComponentInChildren<Text>().text = soundText;
	}

	public void OnButtonPlayerAIAnimationClicked()
	{
		XSingletonMonoObject<OptionManager>.Instance.playerAIAnimation = !XSingletonMonoObject<OptionManager>.Instance.playerAIAnimation;
		UpdateButtonText();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}
	
	public void OnButtonEnemyAIAnimationClicked()
	{
		XSingletonMonoObject<OptionManager>.Instance.enemyAIAnimation = !XSingletonMonoObject<OptionManager>.Instance.enemyAIAnimation;
		UpdateButtonText();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}
	
	public void OnButtonAIAnimationSpeedClicked()
	{
		XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed ++;
		// Cycles 1 to 5: from 5 the increment gives 6, which exceeds the maximum and wraps to 1.
		if(XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed > XSingletonMonoObject<OptionManager>.Instance.AIAnimationSpeedMax())
		{
			XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed = XSingletonMonoObject<OptionManager>.Instance.AIAnimationSpeedMin();
		}
		UpdateButtonText();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public void OnButtonSoundClicked()
	{
		XSingletonMonoObject<OptionManager>.Instance.sound = !XSingletonMonoObject<OptionManager>.Instance.sound;
		UpdateButtonText();

		// Mute is always passed the inverse of the new sound flag.
		if(XSingletonMonoObject<OptionManager>.Instance.sound)
		{
			XSingletonMonoObject<XSoundManager>.Instance.Mute(false);
		}
		else
		{
			XSingletonMonoObject<XSoundManager>.Instance.Mute(true);
		}

		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}
	
	public void OnButtonBackClicked()
	{
		XSingletonMonoObject<OptionManager>.Instance.Save();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
		XSingletonMonoObject<XSceneManager>.Instance.PopScene();
	}

	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
		// The device back key takes the same path as the on-screen back button, so options are
		// saved either way.
		OnButtonBackClicked();
	}
}
