using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	[Fact]
	public void NewGameReachesTheMapInStandby()
	{
		GameHost.Start();
		string screen = GameHost.Run("click SceneMainMenuManager OnButtonNewGameClicked");
		Assert.Contains("SceneSelectScenarioManager/ButtonScenario0: Four Kingdoms", screen);

		screen = GameHost.Run("click SceneSelectScenarioManager OnButtonScenarioClicked 0");
		Assert.Contains("scenes: ScenePlay, SceneInitializeGame", screen);
		Assert.Contains("SceneInitializeGameManager/Text: Initializing game data", screen);

		screen = GameHost.Run("wait 4");
		Assert.StartsWith("scenes: ScenePlay\n", screen);
		Assert.Contains("MessageBarController: Select your castle to command", screen);
		Assert.Contains("CalenderController: Summer Apr AD 1200", screen);
		Assert.Contains("ButtonTurnOverController: Turn Over", screen);
		Assert.Contains("ButtonOptionController: Option", screen);
		Assert.Contains("PlayerLordInfoCardController/TextName: Aldric", screen);
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);

		string images = GameHost.Run("images");
		foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
		{
			Assert.Contains(castle.baseInfo.name + ": Castle", images);
			Assert.Contains(castle.baseInfo.name + "'s flag: Flag" + GameHost.Game.NationFlagIdentifier(castle), images);
		}
	}

	[Fact]
	public void SelectingCastlesOpensTheirCardsAndBackReturnsToStandby()
	{
		GameHost.NewGame();
		string screen = GameHost.Run("click Ashford OnCastleSelected");
		Assert.Contains("CastleInfoCardController/TextName: Ashford", screen);
		Assert.Contains("ActionPointController: Action Point : 3", screen);
		Assert.Contains("CastleMainCommandController/ButtonMilitary: Military", screen);
		Assert.Equal(ScenePlayFSMState.State.PlayerCastleSelected, ScenePlayManager.ActiveScene.currentState);

		screen = GameHost.Run("key Escape");
		Assert.Contains("MessageBarController: Select your castle to command", screen);

		screen = GameHost.Run("click Coldwater OnCastleSelected");
		Assert.Contains("CastleInfoCardController/TextLord: Berengar", screen);
		Assert.Contains("CastleMainCommandController/ButtonInfoKingdom: Kingdom Info", screen);
		Assert.DoesNotContain("ButtonMilitary", screen);
		Assert.Equal(ScenePlayFSMState.State.OtherCastleSelected, ScenePlayManager.ActiveScene.currentState);

		screen = GameHost.Run("touch 900 600");
		Assert.Contains("MessageBarController: Select your castle to command", screen);

		GameHost.Run("click Briarwood OnCastleSelected");
		screen = GameHost.Run("click ButtonBackController");
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);
	}
}
