/*
 * Scenario menu. Awake labels buttons ButtonScenario0, ButtonScenario1 and onward with scenario
 * names in list order. A click stores NewGame and the chosen scenario id in
 * GameSettingInfoManager, which MapController.PrepareScenario reads, then loads the play scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SceneSelectScenarioManager : XScene<SceneSelectScenarioManager>
{
	List<int> scenarioIdentifierList;

	protected override void OnAwake()
	{
		base.OnAwake();
		ScriptScenario scriptScenario = XSingletonMonoObject<ScriptScenario>.Instance;
		scenarioIdentifierList = scriptScenario.ScenarioIdentifierList();
		// There must be a button for every scenario. Each button's index is a position in this
		// list, not a scenario id.
		for (int index = 0; index < scenarioIdentifierList.Count; index++)
		{
			transform.FindChildRecursively("ButtonScenario" + index).GetComponentInChildren<Text>().text = scriptScenario.ScenarioName(scenarioIdentifierList[index]);
		}
	}

	public void OnButtonScenarioClicked(int index)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		GameSettingInfoManager gameSettingInfoManager = XSingletonMonoObject<GameSettingInfoManager>.Instance;
		gameSettingInfoManager.prepareType = GameSettingInfoManager.PrepareType.NewGame;
		// Index 1 selects the second id in the list, whatever number that id is.
		gameSettingInfoManager.scenarioIdentifier = scenarioIdentifierList[index];
		XSingletonMonoObject<XSceneManager>.Instance.LoadScene("ScenePlay");
	}

	public void OnButtonBackClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
		XSingletonMonoObject<XSceneManager>.Instance.LoadScene("SceneMainMenu");
	}

	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
		OnButtonBackClicked();
	}
}
