using UnityEngine;
using UnityEngine.UI;

public class SceneOptionManager : XScene<SceneOptionManager>
{
	protected override void OnAwake()
	{
		base.OnAwake();
		UpdateButtonText();
	}
	
	void UpdateButtonText()
	{
		string str = "Player AI Animation : ";
		if(XSingletonMonoObject<OptionManager>.Instance.playerAIAnimation)
		{
			str += "On";
		}
		else
		{
			str += "Off";
		}
		transform.FindChildRecursively("ButtonPlayerAIAnimation").GetComponentInChildren<Text>().text = str;
		
		string str2 = "Enemy AI Animation : ";
		if(XSingletonMonoObject<OptionManager>.Instance.enemyAIAnimation)
		{
			str2 += "On";
		}
		else
		{
			str2 += "Off";
		}
		transform.FindChildRecursively("ButtonEnemyAIAnimation").GetComponentInChildren<Text>().text = str2;		
		
		string str3 = "AI Animation Speed : ";
		str3 += XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed.ToString();
		transform.FindChildRecursively("ButtonAIAnimationSpeed").GetComponentInChildren<Text>().text = str3;
		
		string str4 = "Sound : ";
		if(XSingletonMonoObject<OptionManager>.Instance.sound)
		{
			str4 += "On";
		}
		else
		{
			str4 += "Off";
		}
		transform.FindChildRecursively("ButtonSound").GetComponentInChildren<Text>().text = str4;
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
		OnButtonBackClicked();
	}
}
