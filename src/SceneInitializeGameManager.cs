/*
 * Shows an animated loading message while castle data is prepared in small batches across frames.
 * Linked-castle data is set up for every castle first, then path data, then an AI pre-turn step
 * when a game was loaded. Each step works through a fresh copy of the castle list and advances
 * once that list is empty. Once Finished is reached and at least minimumTimeToShow seconds have
 * passed, it runs the new-game turn setup. It then stops the menu music, restores map input and
 * pops this scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SceneInitializeGameManager : XScene<SceneInitializeGameManager> 
{
	enum Step
	{
		InitializeCastleInfoLinkedCastle,
		InitializeCastleInfoPathToOtherCastle,
		InitializeAI_LordController,
		Finished
	}
	Step step;

	List<CastleInfo> castleInfoList;

	float currentRunTime;
	public float minimumTimeToShow = 3.0f;

	protected override void OnAwake()
	{
		base.OnAwake();
		currentRunTime = 0.0f;
		SetStep(Step.InitializeCastleInfoLinkedCastle);
		MapCamera.Current.ProcessPlayerInput(false);
	}

	protected override void OnUpdate() 
	{
		base.OnUpdate();
		currentRunTime += Time.deltaTime;
		// Cycles one to three dots every half second. At 1.2 seconds, (int)2.4 = 2, and 2 % 3 + 1
		// = 3 dots.
		int loopCount = (int)(currentRunTime/0.5f)%3+1;
		string dots = "Initializing game data";
		for(; loopCount >0; loopCount --)
		{
			dots += ".";
		}
		transform.FindChildRecursively("Text").GetComponent<Text>().text = dots;

		switch(step)
		{
		case Step.InitializeCastleInfoLinkedCastle:
			InitializeCastleInfoLinkedCastle();
			break;
		case Step.InitializeCastleInfoPathToOtherCastle:
			InitializeCastleInfoPathToOtherCastle();
			break;
		case Step.InitializeAI_LordController:
			if(GameSettingInfoManager.Instance.prepareType == GameSettingInfoManager.PrepareType.LoadGame)
			{
				LordController.Instance.AI_PreProcessOfTurn();
			}
			// The AI step finishes within one frame and moves straight on to Finished.
			SetStep(step+1);
			break;
		case Step.Finished:
			if(currentRunTime >= minimumTimeToShow)
			{
				if(GameSettingInfoManager.Instance.prepareType == GameSettingInfoManager.PrepareType.NewGame)
				{
					MapController.Current.PreProcessOfTurn();
				}
				AudioClipManager.Current.Stop(AudioClipManager.AudioClipIdentifier.MenuBackground);
				MapCamera.Current.ProcessPlayerInput(true);
				XSingletonMonoObject<XSceneManager>.Instance.PopScene();
			}
			break;
		}
	}

	void SetStep(Step step)
	{
		switch(step)
		{
		case Step.InitializeCastleInfoLinkedCastle:
			castleInfoList = MapController.Current.gameInfo.castleInfoDictionary.ValuesToList();
			break;
		case Step.InitializeCastleInfoPathToOtherCastle:
			castleInfoList = MapController.Current.gameInfo.castleInfoDictionary.ValuesToList();
			break;
		case Step.InitializeAI_LordController:
			break;
		}
		this.step = step;
	}

	void InitializeCastleInfoLinkedCastle()
	{
		int count = 0;
		// Iterating a copy lets handled items be removed from castleInfoList inside the loop. The
		// count check stops after 11 castles per frame (counts 0 to 10).
		List<CastleInfo> runningList = castleInfoList.Clone();
		foreach(var item in runningList)
		{
			if(count > 10)
			{
				break;
			}
			
			item.InitializeLinkedCastleData();
			castleInfoList.Remove(item);
			count ++;
		}

		if(castleInfoList.Count == 0)
		{
			SetStep(step+1);
		}
	}

	void InitializeCastleInfoPathToOtherCastle()
	{
		int count = 0;
		List<CastleInfo> runningList = castleInfoList.Clone();
		foreach(var item in runningList)
		{
			// The limit here is two castles per frame (counts 0 and 1), so this step spreads over
			// more frames than the linked-castle step.
			if(count > 1)
			{
				break;
			}
			
			item.InitializePathToOtherCastlesData();
			castleInfoList.Remove(item);
			count ++;
		}
		
		if(castleInfoList.Count == 0)
		{
			SetStep(step+1);
		}
	}
}
