/*
 * Drives the main menu and the options scene through host commands. It covers the start-up music,
 * settings that persist across a restart, sound muting, the two store links, malformed host
 * commands and quitting. Each test restarts the host, and only the persistence test keeps the
 * saved files across its second start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void StartShowsTheMainMenuWithItsMusic()
	{
		string screen = GameHost.Start();

		Assert.StartsWith("scenes: SceneMainMenu\n", screen);
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.MenuBackground));
	}

	[Fact]
	public void OptionsChangeTheSettingsAndBackSavesThemForTheNextStart()
	{
		GameHost.Start();
		string screen = GameHost.Run("click SceneMainMenuManager OnButtonSettingClicked");
		Assert.Contains("scenes: SceneMainMenu, SceneOption", screen);
		Assert.Contains("Player AI Animation : On", screen);
		Assert.Contains("Enemy AI Animation : On", screen);
		Assert.Contains("AI Animation Speed : 3", screen);
		Assert.Contains("Sound : On", screen);

		// Each toggle flips its setting, and three speed presses take the speed from 3 to 1, so
		// the speed wraps past its top value.
		screen = GameHost.Run("click SceneOptionManager OnButtonPlayerAIAnimationClicked",
			"click SceneOptionManager OnButtonEnemyAIAnimationClicked",
			"click SceneOptionManager OnButtonAIAnimationSpeedClicked",
			"click SceneOptionManager OnButtonAIAnimationSpeedClicked",
			"click SceneOptionManager OnButtonAIAnimationSpeedClicked");
		Assert.Contains("Player AI Animation : Off", screen);
		Assert.Contains("Enemy AI Animation : Off", screen);
		Assert.Contains("AI Animation Speed : 1", screen);

		// Escape leaves the options scene and writes the settings to GameData.dat in the
		// persistent folder without quitting.
		screen = GameHost.Run("key Escape");
		Assert.Equal("scenes: SceneMainMenu\n", screen);
		Assert.True(File.Exists(GameHost.SavedFile("GameData.dat")));
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.MenuBackground));
		Assert.False(Engine.QuitRequested);

		// Starting again with the saved files kept shows the settings read back from that file.
		GameHost.Start(true);
		screen = GameHost.Run("click SceneMainMenuManager OnButtonSettingClicked");
		Assert.Contains("Player AI Animation : Off", screen);
		Assert.Contains("AI Animation Speed : 1", screen);
	}

	[Fact]
	public void SoundOffMutesTheSoundsThatFollow()
	{
		GameHost.Start();
		Assert.Contains("Sound : Off", GameHost.Run("click SceneMainMenuManager OnButtonSettingClicked", "click SceneOptionManager OnButtonSoundClicked"));
		GameHost.Run("click SceneOptionManager OnButtonBackClicked");

		// With sound off, neither the menu music nor the cancel sound of the back press is
		// playing.
		Assert.False(GameHost.Playing(AudioClipManager.AudioClipIdentifier.MenuBackground));
		Assert.False(GameHost.Playing(AudioClipManager.AudioClipIdentifier.UICancel));
	}

	[Fact]
	public void MoreGamesAndRateThisAppPrintTheStoreAddresses()
	{
		GameHost.Start();
		// The links are printed to the console, so output is redirected around the clicks and
		// restored in finally even if a click throws.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			GameHost.Run("click SceneMainMenuManager OnButtonMoreGamesClicked", "click SceneMainMenuManager OnButtonRateThisAppClicked");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: market://search?q=pub:WeltaRa", printed.ToString());
		Assert.Contains("OpenURL: market://details?id=com.weltara.TheKingsMini", printed.ToString());
	}

	[Fact]
	public void AHostCommandWithAMissingOrBadValueIsRefusedAndTheHostGoesOn()
	{
		GameHost.Start();
		Assert.Equal("usage: key NAME (a KeyCode)\n", GameHost.Run("key"));
		Assert.Equal("usage: touch X Y\n", GameHost.Run("touch 10"));
		Assert.Equal("usage: wait SECONDS\n", GameHost.Run("wait soon"));
		// A bad argument refuses only that command: the scenario scene stays loaded and time still
		// advances.
		Assert.StartsWith("bad argument first for OnButtonScenarioClicked", GameHost.Run("click SceneMainMenuManager OnButtonNewGameClicked", "click SceneSelectScenarioManager OnButtonScenarioClicked first"));
		Assert.StartsWith("scenes: SceneSelectScenario\n", GameHost.Run("wait 1"));
	}

	[Fact]
	public void BackOnTheMainMenuEndsTheGame()
	{
		GameHost.Start();
		// Escape on the main menu asks the engine to quit.
		GameHost.Run("key Escape");
		Assert.True(Engine.QuitRequested);
	}
}
