/*
 * Follows a new game from the main menu through scenario selection and initialization to the map,
 * then checks castle selection. It also checks the scenario data itself: the table parser, the
 * game built from the first scenario, and path finding across linked castles. The map tests reach
 * Standby by waiting 4 seconds for the initialization scene to close.
 */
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

		// Initialization needs simulated time, and after 4 seconds only the play scene is loaded
		// and the map is in Standby.
		screen = GameHost.Run("wait 4");
		Assert.StartsWith("scenes: ScenePlay\n", screen);
		Assert.Contains("MessageBarController: Select your castle to command", screen);
		Assert.Contains("CalenderController: Spring Apr AD 1200", screen);
		Assert.Contains("ButtonTurnOverController: Turn Over", screen);
		Assert.Contains("ButtonOptionController: Option", screen);
		Assert.Contains("PlayerLordInfoCardController/TextName: Aldric", screen);
		LordInfo player = GameHost.Game.GetLordInfo(GameHost.Game.playerLordIdentifier);
		// The lord card shows totals over the player's castles, so it is compared with the lord's
		// own sums. The trailing newline stops a longer number from matching.
		Assert.Contains("PlayerLordInfoCardController/TextGold: " + player.TotalGold() + "\n", screen);
		Assert.Contains("PlayerLordInfoCardController/TextFood: " + player.TotalFood() + "\n", screen);
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);

		// Every castle must show its castle image and a flag matching its nation.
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

		// Selecting another lord's castle offers info commands and no military command.
		screen = GameHost.Run("click Coldwater OnCastleSelected");
		Assert.Contains("CastleInfoCardController/TextLord: Berengar", screen);
		Assert.Contains("CastleMainCommandController/ButtonInfoKingdom: Kingdom Info", screen);
		Assert.DoesNotContain("ButtonMilitary", screen);
		Assert.Equal(ScenePlayFSMState.State.OtherCastleSelected, ScenePlayManager.ActiveScene.currentState);

		// A touch away from any castle returns to Standby.
		screen = GameHost.Run("touch 900 600");
		Assert.Contains("MessageBarController: Select your castle to command", screen);

		GameHost.Run("click Briarwood OnCastleSelected");
		screen = GameHost.Run("click ButtonBackController");
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);
	}
}

public class ScenarioDataTests
{
	/// <summary>
	/// Builds a parser over text held in memory. The stream is rewound after writing so that
	/// Initialize reads from the start.
	/// </summary>
	static MythScript Table(string text)
	{
		XMemoryStream stream = new XMemoryStream();
		stream.Write(System.Text.Encoding.UTF8.GetBytes(text));
		stream.Position = 0;
		MythScript script = new MythScript();
		script.Initialize(stream);
		return script;
	}

	[Fact]
	public void MythScriptReadsTabSeparatedRecordsAfterTheColumnNames()
	{
		// The '#' line names the columns and is not a record. The blank line is skipped, and both
		// \r\n and \n end records, so 2 records remain.
		MythScript script = Table("#id\tname\tlinks\r\n7\tA very long castle name\t3\t4\t0\n\n8\tB\t1\t0\t0\n");

		Assert.Equal(2, script.DataCount());
		Assert.Equal(7, script.GetDataUInt16(0, 0));
		// The length argument truncates the string, so 6 characters of the name give "A very".
		Assert.Equal("A very", script.GetDataString(0, 1, 6));
		Assert.Equal("B", script.GetDataString(1, 1, 32));
		// Three numbers are read starting at column 2.
		Assert.Equal(new List<int> { 3, 4, 0 }, script.GetDataUInt16Array(0, 2, 3));
	}

	[Fact]
	public void TheScenarioBuildsAConsistentGame()
	{
		GameHost.NewGame();
		GameInfo game = GameHost.Game;
		List<THEKING_CITY_INFO_ORIGINAL_SCENARIO> cities = XSingletonMonoObject<ScriptScenario>.Instance.GetCityInfoList(game.scenarioIdentifier);

		// There is one castle per scenario city and four lords, and the player is lord 1.
		Assert.Equal(cities.Count, game.castleInfoDictionary.Count);
		Assert.Equal(4, game.CreateLordInfoList().Count);
		Assert.Equal(1, game.playerLordIdentifier);
		foreach (THEKING_CITY_INFO_ORIGINAL_SCENARIO city in cities)
		{
			CastleInfo castle = game.GetCastle(city.baseCityIdentifier);
			Assert.NotNull(castle.GetLord());
			Assert.Equal((int)city.ID_lord, castle.heroLordIdentifier);
			Assert.Equal(city.heroIdentifierList, new List<int>(castle.heroInfoDictionary.Keys));
			// Links must run both ways: each castle appears in the list of every castle it links
			// to.
			foreach (CastleInfo linked in castle.linkedCastleInfoList)
			{
				Assert.Contains(castle, linked.linkedCastleInfoList);
			}
		}
		// Every free hero is in the Free state and is kept in no castle.
		foreach (FreeHeroInfo free in game.CreateFreeHeroInfoList())
		{
			Assert.Equal(HeroInfo.State.Free, free.heroInfo.state);
			Assert.DoesNotContain(game.castleInfoDictionary.Values, castle => castle.heroInfoDictionary.ContainsKey(free.heroInfo.identifier));
		}
	}

	[Fact]
	public void PathsFollowTheLinksAndCanKeepToTheKingdom()
	{
		GameHost.NewGame();
		GameInfo game = GameHost.Game;

		// Without the kingdom restriction, the path runs through four castles, each linked to the
		// previous one.
		List<CastleInfo> path = MapPathFinder.Current.FindPath(game.GetCastle("Ashford"), game.GetCastle("Eastmere"), false);
		Assert.Equal(4, path.Count);
		Assert.Equal("Ashford", path[0].baseInfo.name);
		Assert.Equal("Eastmere", path[3].baseInfo.name);
		for (int index = 1; index < path.Count; index++)
		{
			Assert.Contains(path[index], path[index - 1].linkedCastleInfoList);
		}

		// With the restriction, a castle inside the kingdom is reached in two steps, while
		// Eastmere cannot be reached and the result is null.
		Assert.Equal(2, MapPathFinder.Current.FindPath(game.GetCastle("Ashford"), game.GetCastle("Briarwood"), true).Count);
		Assert.Null(MapPathFinder.Current.FindPath(game.GetCastle("Ashford"), game.GetCastle("Eastmere"), true));
	}
}
