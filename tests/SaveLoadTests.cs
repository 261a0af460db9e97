/*
 * Drives the game through GameHost's scripted clicks, keys and waits and reads back the screen
 * text it returns, to check the in-game menu's save slots, the load screen and that a reloaded
 * game matches the one that was saved. Dump turns a GameInfo into ordered text, so two game states
 * can be compared with a single string equality. It also asserts that every hero held by a castle,
 * and every free hero, is the same object as the entry in the game's hero dictionary. On the load
 * screen, button 0 is the autosave and save slot n is button n + 1, so LoadFromMainMenu(1) opens
 * save slot 0.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	// Everything a saved game holds, as text: the date, settings, castles with armies, heroes, free heroes, lords and politics.
	static string Dump(GameInfo game)
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine(game.dateInfo + " scenario " + game.scenarioIdentifier + " player " + game.playerLordIdentifier + " " + game.aiAggression + " " + game.resourceAmountPlayer + " " + game.actionPointOfPlayerKingdom + " " + game.actionPointOfEnemyKingdom);
		// Castles, heroes, free heroes and lords are sorted by identifier, so dictionary order
		// after a load cannot change the text; linked castles are written in list order, so their
		// order must also survive a load.
		foreach (CastleInfo castle in game.castleInfoDictionary.Values.OrderBy(c => c.identifier))
		{
			CastleInfo.ParameterInfo p = castle.parameterInfo;
			text.AppendLine("castle " + castle.identifier + " " + castle.baseInfo.name + " lord " + castle.heroLordIdentifier + " ruler " + castle.heroRulerIdentifier + " delegation " + castle.delegation + " ap " + castle.actionPoint
				+ " event " + castle.eventType + "/" + castle.eventTurn + " " + string.Join(",", p.population, p.recruit, p.gold, p.food, p.loyalty, p.farm, p.market, p.castleWall)
				+ " heroes " + string.Join(",", castle.heroInfoDictionary.Keys.OrderBy(k => k)) + " links " + string.Join(",", castle.linkedCastleInfoList.Select(c => c.identifier)));
			foreach (ArmyInfo army in castle.armyInfoList)
			{
				text.AppendLine(" army " + string.Join(",", army.identifier, army.type, army.amount, army.training, army.commanderIdentifier, army.castleOwnerIdentifier, army.amountBackup));
			}
			// A load that builds separate hero copies for a castle fails here even when names and
			// numbers match.
			Assert.All(castle.heroInfoDictionary, hero => Assert.Same(game.heroInfoDictionary[hero.Key], hero.Value));
		}
		foreach (HeroInfo hero in game.heroInfoDictionary.Values.OrderBy(h => h.identifier))
		{
			text.AppendLine("hero " + hero.identifier + " " + hero.name + " " + hero.state + " " + hero.actionAvailableThisTurn);
		}
		foreach (FreeHeroInfo free in game.freeHeroInfoDictionary.Values.OrderBy(f => f.heroInfo.identifier))
		{
			Assert.Same(game.heroInfoDictionary[free.heroInfo.identifier], free.heroInfo);
			text.AppendLine("free hero " + free.heroInfo.identifier + " at " + free.castleIdentifier);
		}
		// Lords come from CreateLordInfoList on the game, so their flag, target counts and
		// per-lord politics are compared as well.
		foreach (LordInfo lord in game.CreateLordInfoList().OrderBy(l => l.identifier))
		{
			text.AppendLine("lord " + lord.identifier + " flag " + lord.flagIdentifier + " " + lord.maxAttackTargetKingdomCount + "/" + lord.maxAllianceTargetKingdomCount);
			foreach (PoliticsInfo politics in lord.politicsInfoDictionay.Values.OrderBy(p => p.targetLordIdentifier))
			{
				text.AppendLine(" politics " + politics.targetLordIdentifier + " " + politics.friendship + " " + politics.remainingAlliance);
			}
		}
		return text.ToString();
	}

	static string LoadFromMainMenu(int slotIndex)
	{
		// Opening the load screen and picking a slot happen in one Run; the wait is a second Run,
		// and only the screen after that wait is returned to the caller.
		GameHost.Run("click SceneMainMenuManager OnButtonLoadGameClicked", "click SceneGameLoadManager OnButtonSlotClicked " + slotIndex);
		return GameHost.Run("wait 4");
	}

	[Fact]
	public void InGameMenuSavesIntoTheSlotsAndResumes()
	{
		GameHost.NewGame();
		string screen = GameHost.Run("click ButtonOptionController");
		Assert.Contains("scenes: ScenePlay, SceneInGameMenu", screen);
		Assert.Contains("SceneInGameMenuManager/ButtonSaveSlot0: Save Slot 0 : Empty", screen);

		// Only slot 2's label changes to Saved game; slot 1 stays Empty and the slot's file
		// appears on disk.
		screen = GameHost.Run("click SceneInGameMenuManager OnButtonSaveSlotClicked 2");
		Assert.Contains("SceneInGameMenuManager/ButtonSaveSlot2: Save Slot 2 : Saved game", screen);
		Assert.Contains("SceneInGameMenuManager/ButtonSaveSlot1: Save Slot 1 : Empty", screen);
		Assert.True(File.Exists(GameHost.SavedFile("saveSlot2.sav")));

		// Escape closes the in-game menu and returns play to the Standby state, and the saved
		// label persists when the menu is opened again.
		screen = GameHost.Run("key Escape");
		Assert.StartsWith("scenes: ScenePlay\n", screen);
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);
		Assert.Contains("Save Slot 2 : Saved game", GameHost.Run("click ButtonOptionController"));
		Assert.StartsWith("scenes: ScenePlay\n", GameHost.Run("click SceneInGameMenuManager OnButtonResumeClicked"));
	}

	[Fact]
	public void InGameMenuOpensTheOptionsAndReturnsToTheMainMenu()
	{
		GameHost.NewGame();
		GameHost.Run("click ButtonOptionController");
		string screen = GameHost.Run("click SceneInGameMenuManager OnButtonOptionClicked");
		Assert.Contains("scenes: ScenePlay, SceneInGameMenu, SceneOption", screen);
		Assert.Contains("Sound : On", screen);

		screen = GameHost.Run("key Escape");
		Assert.Contains("scenes: ScenePlay, SceneInGameMenu\n", screen);

		// Going to the main menu unloads ScenePlay entirely and switches to the menu background
		// music.
		screen = GameHost.Run("click SceneInGameMenuManager OnButtonMainMenuClicked");
		Assert.Equal("scenes: SceneMainMenu\n", screen);
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.MenuBackground));
	}

	[Fact]
	public void LoadScreenShowsTheSlotsRefusesAnEmptyOneAndGoesBack()
	{
		GameHost.NewGame();
		// Saving into slot 1 and leaving to the main menu gives the load screen exactly one saved
		// slot to show.
		GameHost.Run("click ButtonOptionController", "click SceneInGameMenuManager OnButtonSaveSlotClicked 1", "click SceneInGameMenuManager OnButtonMainMenuClicked");

		string screen = GameHost.Run("click SceneMainMenuManager OnButtonLoadGameClicked");
		Assert.Contains("scenes: SceneMainMenu, SceneGameLoad", screen);
		// ButtonSlot0 is the autosave, so save slot n appears on ButtonSlot(n + 1): slot 1 is
		// ButtonSlot2.
		Assert.Contains("SceneGameLoadManager/ButtonSlot0: Autosave : Empty", screen);
		Assert.Contains("SceneGameLoadManager/ButtonSlot1: Slot 0 : Empty", screen);
		Assert.Contains("SceneGameLoadManager/ButtonSlot2: Slot 1 : Saved game", screen);
		Assert.Contains("SceneGameLoadManager/ButtonSlot3: Slot 2 : Empty", screen);

		// Clicking the empty autosave leaves the load screen open, and prepareType stays NewGame,
		// so no load is set up.
		Assert.Contains("scenes: SceneMainMenu, SceneGameLoad", GameHost.Run("click SceneGameLoadManager OnButtonSlotClicked 0"));
		Assert.Equal(GameSettingInfoManager.PrepareType.NewGame, GameSettingInfoManager.Instance.prepareType);

		// Escape on the load screen returns to the main menu without asking the engine to quit.
		Assert.Equal("scenes: SceneMainMenu\n", GameHost.Run("key Escape"));
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.MenuBackground));
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void APlayedGameSavedInASlotContinuesTheSameAfterLoading()
	{
		GameHost.NewGame();
		// A gift is sent to Coldwater and the wait lets it arrive, so the saved state carries the
		// changed gold and friendship rather than the starting values.
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonDiplomacy", "click ButtonDiplomacy_Gift", "click Coldwater OnCastleSelected", "click ScrollSlot0",
			"click ButtonConfirmController", "click CostPanelController OnButton3UpClicked", "click ButtonConfirmController", "wait 11", "key Escape", "key Escape");
		string played = Dump(GameHost.Game);
		GameHost.Run("click ButtonOptionController", "click SceneInGameMenuManager OnButtonSaveSlotClicked 0", "click SceneInGameMenuManager OnButtonMainMenuClicked");

		// Button 1 on the load screen is save slot 0, which is where the game was just saved.
		string screen = LoadFromMainMenu(1);
		Assert.StartsWith("scenes: ScenePlay\n", screen);
		Assert.Contains("MessageBarController: Select your castle to command", screen);
		Assert.Equal(played, Dump(GameHost.Game));
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);
	}

	[Fact]
	public void TheAutosaveOfTurnOverLoadsTheSameWay()
	{
		GameHost.NewGame();
		// The dump is taken before the turn is ended, and it must match after loading, so the
		// autosave holds the state as it was when the turn over began.
		string played = Dump(GameHost.Game);
		GameHost.Run("click ButtonTurnOverController");
		Assert.True(File.Exists(GameHost.SavedFile("saveSlotAuto.sav")));

		// After GameHost.Start(true) the load screen still labels the autosave as saved, so the
		// autosave file is read from disk again.
		GameHost.Start(true);
		Assert.Contains("Autosave : Saved game", GameHost.Run("click SceneMainMenuManager OnButtonLoadGameClicked"));
		// Escape closes the load screen opened for the label check, because LoadFromMainMenu opens
		// it again from the main menu.
		GameHost.Run("key Escape");
		string screen = LoadFromMainMenu(0);
		// The calendar shows the starting month, not the month after the turn over.
		Assert.Contains("CalenderController: Spring Apr AD 1200", screen);
		Assert.Equal(played, Dump(GameHost.Game));
	}
}
