/*
 * Shows the load screen. On wake it labels one button for each save slot from SlotAuto up to Max
 * as holding a saved game or empty. A slot click loads ScenePlay, set up to load that slot, but
 * only if the slot's file exists. Back pops this scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneGameLoadManager : XScene<SceneGameLoadManager>
{
	protected override void OnAwake()
	{
		base.OnAwake();
		UpdateButtonText();
	}

	void UpdateButtonText()
	{
		for (GameSaveDataManager.Slot slot = GameSaveDataManager.Slot.SlotAuto; slot < GameSaveDataManager.Slot.Max; ++slot)
		{
			GameSaveSlot saveSlot = XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(slot);
			string buttonText = saveSlot.SlotName() + " : ";
			if (saveSlot.SaveFileExists())
			{
				buttonText += "Saved game";
			}
			else
			{
				buttonText += "Empty";
			}
			// Buttons are found by the slot's numeric value appended to "ButtonSlot".
			transform.FindChildRecursively("ButtonSlot" + (int)slot).GetComponentInChildren<Text>().text = buttonText;
		}
	}

	public void OnButtonSlotClicked(int index)
	{
		GameSaveDataManager.Slot slot = (GameSaveDataManager.Slot)index;
		if (!XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(slot).SaveFileExists())
		{
			// An empty slot only plays the cancel sound and stays on this screen.
			AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
			return;
		}
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		GameSettingInfoManager gameSettingInfoManager = XSingletonMonoObject<GameSettingInfoManager>.Instance;
		// The load settings are written to the shared GameSettingInfoManager before LoadScene, so
		// ScenePlay finds them when it starts.
		gameSettingInfoManager.prepareType = GameSettingInfoManager.PrepareType.LoadGame;
		gameSettingInfoManager.prepareSavedGameDataSlot = slot;
		XSingletonMonoObject<XSceneManager>.Instance.LoadScene("ScenePlay");
	}

	public void OnButtonBackClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
		XSingletonMonoObject<XSceneManager>.Instance.PopScene();
	}

	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
		OnButtonBackClicked();
	}
}
