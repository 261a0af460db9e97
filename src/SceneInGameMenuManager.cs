/*
 * Runs the in-game menu. On wake it labels the save buttons for slots Slot0 to Max. A save-button
 * click writes MapController's current game into that slot and refreshes the labels. The other
 * buttons push the option scene, load the main menu, or pop back to play, and the back button acts
 * as resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneInGameMenuManager : XScene<SceneInGameMenuManager>
{
	protected override void OnAwake()
	{
		base.OnAwake();
		UpdateButtonText();
	}

	void UpdateButtonText()
	{
		for (GameSaveDataManager.Slot slot = GameSaveDataManager.Slot.Slot0; slot < GameSaveDataManager.Slot.Max; ++slot)
		{
			GameSaveSlot saveSlot = XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(slot);
			string buttonText = "Save " + saveSlot.SlotName() + " : ";
			if (saveSlot.SaveFileExists())
			{
				buttonText += "Saved game";
			}
			else
			{
				buttonText += "Empty";
			}
			// Button numbers count from Slot0, so Slot0 maps to ButtonSaveSlot0 and the next slot
			// to ButtonSaveSlot1.
			transform.FindChildRecursively("ButtonSaveSlot" + ((int)slot - (int)GameSaveDataManager.Slot.Slot0)).GetComponentInChildren<Text>().text = buttonText;
		}
	}

	public void OnButtonSaveSlotClicked(int index)
	{
		// This is the inverse of the naming above: button index 1 saves into the slot one past
		// Slot0.
		GameSaveDataManager.Slot slot = GameSaveDataManager.Slot.Slot0 + index;
		XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(slot).Save(MapController.Current.gameInfo);
		// The labels are refreshed after saving, so the slot just written now reads "Saved game".
		UpdateButtonText();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public void OnButtonOptionClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneOption");
	}

	public void OnButtonMainMenuClicked()
	{
		// The sound that is playing is stopped before the menu leaves the game for the main menu.
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		XSingletonMonoObject<XSceneManager>.Instance.LoadScene("SceneMainMenu");
	}

	public void OnButtonResumeClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
		XSingletonMonoObject<XSceneManager>.Instance.PopScene();
	}

	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
		OnButtonResumeClicked();
	}
}
