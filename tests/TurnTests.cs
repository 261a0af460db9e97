/*
 * Tests the turn cycle: turn over with the computer lords' play, random castle events, the two
 * endings, and the separate AI decision steps. EndTurn invokes the turn-over button and runs
 * frames itself, gathering distinct message bar texts, reporting state changes to an optional
 * callback and answering popups every 30 frames, until Standby or the ending scene. SetArmy and
 * FortifyPlayer rewrite castle numbers so that outcomes are forced: empty castles fall, and walls
 * of 20000 keep computer lords away. The AI tests call LordController in the order AI_Begin,
 * AI_UpdateKingdomCastlesDanager, then AI_UpdateEnemyKingdomInfo before reading castle or lord
 * results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TurnTests
{
	#region Helpers
	static ScenePlayFSMState.State State
	{
		get { return ScenePlayManager.ActiveScene.currentState; }
	}

	static bool Ended
	{
		get { return Engine.LoadedSceneNames().Contains("SceneEnding"); }
	}

	// The turn-over button as the host clicks it, then frame by frame until the player's turn or the ending
	// comes, answering the battle questions; returns the messages shown on the way.
	static List<string> EndTurn(Action<ScenePlayFSMState.State> onStateChanged = null)
	{
		List<string> messages = new List<string>();
		// The button's onClick is invoked directly, so the frames that follow are driven here
		// rather than by a GameHost wait.
		Engine.FindActive("ButtonTurnOverController").GetComponent<Button>().onClick.Invoke();
		ScenePlayFSMState.State last = State;
		// The loop is capped at 30 x 300 = 9000 frames, so a turn that never reaches Standby or
		// the ending returns what was gathered instead of looping forever.
		for (int frame = 1; frame < 30 * 300 && !Ended; frame++)
		{
			Engine.RunFrame();
			// The check comes after the frame, so the first frame always runs even though the
			// state may still read Standby straight after the click.
			if (Ended || State == ScenePlayFSMState.State.Standby)
			{
				break;
			}
			GameObject bar = Engine.FindActive("MessageBarController");
			// A text is added only when it differs from the last one recorded, so a message held
			// for many frames appears once.
			if (bar != null && (messages.Count == 0 || messages[messages.Count - 1] != bar.GetComponentInChildren<Text>().text))
			{
				messages.Add(bar.GetComponentInChildren<Text>().text);
			}
			// The callback fires only on a change from the state seen in the previous frame; last
			// starts as the state straight after the click.
			if (State != last && onStateChanged != null)
			{
				onStateChanged(State);
			}
			last = State;
			// Every 30th frame a two-button popup is answered with its right button; otherwise a
			// visible confirm button is clicked.
			if (frame % 30 == 0 && Engine.FindActive("PopupWithTwoButtonsController") != null)
			{
				GameHost.Run("click PopupWithTwoButtonsController OnButtonRightClicked");
			}
			else if (frame % 30 == 0 && Engine.FindActive("ButtonConfirmController") != null)
			{
				GameHost.Run("click ButtonConfirmController");
			}
		}
		return messages;
	}

	static List<CastleInfo> PlayerCastles
	{
		get { return GameHost.Game.CreateCastleListOfPlayer(); }
	}

	static void SetArmy(CastleInfo castle, int amount, int castleWall)
	{
		// Every army type in the castle gets the same amount.
		foreach (ArmyInfo army in castle.armyInfoList)
		{
			army.amount = amount;
		}
		castle.parameterInfo.castleWall = castleWall;
	}

	// castle walls that no computer lord dares to attack
	static void FortifyPlayer()
	{
		foreach (CastleInfo castle in PlayerCastles)
		{
			castle.parameterInfo.castleWall = 20000;
		}
	}
	#endregion

	#region Turn over
	[Fact]
	public void TurnOverSavesLetsEveryComputerLordPlayAndStartsTheNextMonth()
	{
		GameHost.NewGame();
		FortifyPlayer();
		List<string> computerCastles = new List<string>();
		foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
		{
			if (castle.OwnedByPlayer())
			{
				// Zeroing the player's points means the later check that every castle equals
				// InitialActionPoint shows a reset, not points left over.
				castle.actionPoint = 0;
			}
			else
			{
				computerCastles.Add(castle.baseInfo.name);
			}
		}

		List<string> messages = EndTurn();

		Assert.Contains("AI is processing", messages);
		foreach (string name in computerCastles)
		{
			// The message format puts a space inside each bracket around the castle name.
			Assert.Contains("AI ... Castle( " + name + " )", messages);
		}
		// A one-second wait lets the Standby screen settle before its text is read.
		string screen = GameHost.Run("wait 1");
		Assert.Equal(ScenePlayFSMState.State.Standby, State);
		Assert.Contains("CalenderController: Spring May AD 1200", screen);
		Assert.Contains("MessageBarController: Select your castle to command", screen);
		Assert.Contains("ButtonTurnOverController: Turn Over", screen);
		foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
		{
			Assert.Equal(castle.InitialActionPoint(), castle.actionPoint);
		}
		GameSaveSlot autosave = XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(GameSaveDataManager.Slot.SlotAuto);
		Assert.True(autosave.SaveFileExists());
		// The autosave is written before the month advances: it holds April while the calendar
		// already shows May.
		Assert.Equal(DateInfo.MONTH.APRIL, autosave.Load().dateInfo.month);
	}

	[Fact]
	public void InterstitialAdShowsWhenThePlayersTurnComesAfterLongIdleTime()
	{
		SceneMainMenuManager.initializedAdmob = false;
		GameHost.NewGame();
		FortifyPlayer();
		XAdmobInterstitial ad = XSingletonMonoObject<XAdmobInterstitial>.Instance;
		// After 240 seconds without input, the ad is active and its idle time is at least 240.
		GameHost.Run("wait 240");
		Assert.True(ad.active);
		Assert.True(ad.idleTime >= 240);

		EndTurn();

		Assert.Equal(ScenePlayFSMState.State.Standby, State);
		// Reaching the player's turn resets the ad's idle time to under a second.
		Assert.True(ad.idleTime < 1);
	}
	#endregion

	#region Random events
	/// <summary>
	/// Each event maps to a number that its effect must raise; losses are negated, so an epidemic
	/// taking population from 5000 to 4500 shows as -5000 rising to -4500.
	/// </summary>
	static readonly Dictionary<CastleEventGenerator.Event, Func<CastleInfo, int>> eventNumber = new Dictionary<CastleEventGenerator.Event, Func<CastleInfo, int>>
	{
		{ CastleEventGenerator.Event.Epidemic, castle => -castle.parameterInfo.population },
		{ CastleEventGenerator.Event.Prosperous, castle => castle.parameterInfo.gold },
		{ CastleEventGenerator.Event.RichHarvest, castle => castle.parameterInfo.food },
		{ CastleEventGenerator.Event.Revolt, castle => -castle.parameterInfo.castleWall },
		{ CastleEventGenerator.Event.Flood, castle => -castle.parameterInfo.farm },
		{ CastleEventGenerator.Event.Famine, castle => -castle.parameterInfo.food },
		{ CastleEventGenerator.Event.Desertion, castle => -castle.ArmyAmount() },
	};

	[Fact]
	public void RandomEventShowsItsPopupWithSoundChangesItsCastlesByItsRuleAndEndsAfterItsTurns()
	{
		GameHost.NewGame();
		FortifyPlayer();
		// Frequent disasters with a high castle probability make an event likely within the six
		// turns tried.
		GameHost.Game.disasterFrequency = GameInfo.DisasterFrequency.Frequent;
		GameHost.Game.disasterOccurrentProbabilityOfCastle = GameInfo.DisasterOccurrenceProbability.High;
		Dictionary<CastleInfo, CastleEventGenerator.Event> eventBefore = null;
		Dictionary<CastleInfo, int[]> numbersBefore = null;
		List<CastleInfo> hit = new List<CastleInfo>();
		string screen = null;
		bool soundPlayed = false;
		for (int turn = 0; turn < 6 && hit.Count == 0; turn++)
		{
			eventBefore = null;
			EndTurn(state =>
			{
				// The first PostProcessOfTurn of a turn snapshots every castle's event and
				// numbers, before that turn's events are applied; the null check keeps later
				// entries to the same state from overwriting it.
				if (state == ScenePlayFSMState.State.PostProcessOfTurn && eventBefore == null)
				{
					eventBefore = new Dictionary<CastleInfo, CastleEventGenerator.Event>();
					numbersBefore = new Dictionary<CastleInfo, int[]>();
					foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
					{
						eventBefore[castle] = castle.eventType;
						// The numbers are stored in the order of the dictionary's values, which
						// matches the key order used for index below, because Dictionary
						// enumerates Keys and Values in the same order.
						numbersBefore[castle] = Array.ConvertAll(new List<Func<CastleInfo, int>>(eventNumber.Values).ToArray(), number => number(castle));
					}
				}
				if (state == ScenePlayFSMState.State.CastleRandomEvent)
				{
					screen = Engine.ScreenText();
					foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
					{
						// Only castles whose event began this turn count; a castle still under an
						// earlier event is skipped.
						if (castle.eventType != CastleEventGenerator.Event.None && eventBefore[castle] == CastleEventGenerator.Event.None)
						{
							hit.Add(castle);
						}
					}
					// With no new event, the next turn is tried, up to the loop limit.
					if (hit.Count == 0)
					{
						return;
					}
					// The sound is checked while the event state is active, picking the bad or the
					// good clip by the event's type.
					AudioClipManager.AudioClipIdentifier sound = CastleEventGenerator.GetType(hit[0].eventType) == CastleEventGenerator.Type.Bad ? AudioClipManager.AudioClipIdentifier.EventBad : AudioClipManager.AudioClipIdentifier.EventGood;
					soundPlayed = GameHost.Playing(sound);
				}
			});
		}

		Assert.NotEmpty(hit);
		CastleEventGenerator.Event happened = hit[0].eventType;
		// The screen text shows line breaks as " | ", so the expected string is converted to
		// match.
		Assert.Contains("EventPopupController/Background/Text: " + CastleEventGenerator.Instance.EventString(happened).Replace("\n", " | "), screen);
		Assert.True(soundPlayed);
		int index = new List<CastleEventGenerator.Event>(eventNumber.Keys).IndexOf(happened);
		foreach (CastleInfo castle in hit)
		{
			Assert.Equal(happened, castle.eventType);
			// The rise must be strict, so an event that changed nothing fails.
			Assert.True(eventNumber[happened](castle) > numbersBefore[castle][index], castle.baseInfo.name + " " + happened);
		}
		Assert.Equal(ScenePlayFSMState.State.Standby, State);

		// Calling CastleEventPostProcessOfTurn up to MaxTurn times must end the event, leaving
		// None.
		for (int turn = 0; turn < CastleEventGenerator.MaxTurn(happened) && hit[0].eventType != CastleEventGenerator.Event.None; turn++)
		{
			hit[0].CastleEventPostProcessOfTurn();
		}
		Assert.Equal(CastleEventGenerator.Event.None, hit[0].eventType);
	}
	#endregion

	#region Endings
	static string EndTurnsUntilTheEnding()
	{
		// Up to ten turns are ended; the three-second wait then lets the ending scene show.
		for (int turn = 0; turn < 10 && !Ended; turn++)
		{
			EndTurn();
		}
		return GameHost.Run("wait 3");
	}

	[Fact]
	public void LosingTheLastCastleShowsTheBadEndingAndATouchReturnsToTheMenu()
	{
		GameHost.NewGame();
		// With no soldiers and no walls, the player's castles fall to the computer lords.
		foreach (CastleInfo castle in PlayerCastles)
		{
			SetArmy(castle, 0, 0);
		}

		string screen = EndTurnsUntilTheEnding();

		Assert.StartsWith("scenes: ScenePlay, SceneEnding\n", screen);
		Assert.Empty(PlayerCastles);
		Assert.Contains("EndingTitle: EndingTitleBad", GameHost.Run("images"));
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.EndingBad));

		GameHost.Run("click SceneEndingManager OnScreenClicked");
		Assert.Equal("scenes: SceneMainMenu\n", GameHost.Run("wait 2"));
	}

	[Fact]
	public void TakingTheLastCastleShowsTheGoodEnding()
	{
		GameHost.NewGame();
		// Every castle except Highcliff becomes the player's, AI-ruled, with 3000 of each army,
		// 20000 wall and 50000 food, while Highcliff is left empty.
		CastleInfo last = GameHost.Game.GetCastle("Highcliff");
		foreach (CastleInfo castle in GameHost.Game.castleInfoDictionary.Values)
		{
			if (castle != last)
			{
				castle.ChangeLord(GameHost.Game.playerLordIdentifier);
				castle.SetRuleByAI();
				SetArmy(castle, 3000, 20000);
				castle.parameterInfo.food = 50000;
			}
		}
		SetArmy(last, 0, 0);

		string screen = EndTurnsUntilTheEnding();

		Assert.StartsWith("scenes: ScenePlay, SceneEnding\n", screen);
		Assert.Equal(GameHost.Game.castleInfoDictionary.Count, PlayerCastles.Count);
		Assert.Contains("EndingTitle: EndingTitleGood", GameHost.Run("images"));
		Assert.True(GameHost.Playing(AudioClipManager.AudioClipIdentifier.EndingGood));
	}
	#endregion

	#region AI choices
	static LordController Lords
	{
		get { return XSingletonMonoObject<LordController>.Instance; }
	}

	[Fact]
	public void CastleDangerComesFromLinkedEnemyArmiesAndTheLeastEndangeredCastleActsFirst()
	{
		GameHost.NewGame();
		CastleInfo ashford = GameHost.Game.GetCastle("Ashford");
		// The player's own lord is used here, so its castles' danger comes from the computer
		// lords' castles.
		Lords.AI_Begin(GameHost.Game.GetLordInfo(GameHost.Game.playerLordIdentifier));
		// Emptying Briarwood and putting 5000 of each army in Coldwater makes Ashford endangered
		// through its linked enemy castle.
		SetArmy(GameHost.Game.GetCastle("Briarwood"), 0, 0);
		SetArmy(GameHost.Game.GetCastle("Coldwater"), 5000, 0);
		Lords.AI_UpdateKingdomCastlesDanager();
		Assert.True(ashford.AI_InDanger());

		foreach (CastleInfo castle in ashford.linkedCastleInfoList)
		{
			if (!castle.OwnedByPlayer())
			{
				SetArmy(castle, 0, 0);
			}
		}
		// The danger must be recomputed after the armies change; with no enemy soldiers linked,
		// Ashford is no longer in danger.
		Lords.AI_UpdateKingdomCastlesDanager();
		Assert.False(ashford.AI_InDanger());

		ashford.SetRuleByAI();
		GameHost.Game.GetCastle("Briarwood").SetRuleByAI();
		// Both castles are AI-ruled; Ashford goes first, and once its action points are 0 it is
		// skipped and Briarwood comes next.
		Assert.Equal(ashford, Lords.AI_GetNextCastleToDoAction());
		ashford.actionPoint = 0;
		Assert.Equal(GameHost.Game.GetCastle("Briarwood"), Lords.AI_GetNextCastleToDoAction());
	}

	[Fact]
	public void KingdomPolicyAttacksTheLeastDangerousLinkedKingdomAndSeeksTheMostDangerousAsAlly()
	{
		GameHost.NewGame();
		GameHost.Game.aiAggression = GameInfo.AIAggression.Defensive;
		// Lord policy is rebuilt after the aggression setting changes, so the defensive setting
		// takes effect.
		GameHost.Game.InitializeLordPolicyByGameInfoAISettingByPlayer();
		foreach (CastleInfo castle in GameHost.Game.CreateCastleListWithLord(4))
		{
			SetArmy(castle, 0, 0);
		}
		LordInfo lord = GameHost.Game.GetLordInfo(3);
		Lords.AI_Begin(lord);
		Lords.AI_UpdateKingdomCastlesDanager();
		Lords.AI_UpdateEnemyKingdomInfo();

		// With lord 4's castles emptied, lord 3 picks lord 4 to attack and lord 2 to ally, and
		// Eastmere prepares an attack.
		Assert.Equal(new List<int> { 4 }, lord.AI_CreateAttackTargetLordIdentifierList());
		Assert.Equal(new List<int> { 2 }, lord.AI_CreateAllianceTargetLordIdentifierList());
		Assert.True(GameHost.Game.GetCastle("Eastmere").AI_PreparingAttack());
	}

	[Fact]
	public void ALordRemovedDuringAnotherLordsTurnLeavesItsKingdomPolicy()
	{
		GameHost.NewGame();
		LordInfo lord = GameHost.Game.GetLordInfo(3);
		Lords.AI_Begin(lord);
		Lords.AI_UpdateKingdomCastlesDanager();
		Lords.AI_UpdateEnemyKingdomInfo();
		Assert.Equal(new List<int> { 2 }, lord.AI_CreateAllianceTargetLordIdentifierList());

		GameHost.Game.RemoveLord(2);
		// The enemy information must be updated again after RemoveLord before lord 2 leaves both
		// target lists.
		Lords.AI_UpdateEnemyKingdomInfo();
		Assert.DoesNotContain(2, lord.AI_CreateAllianceTargetLordIdentifierList());
		Assert.DoesNotContain(2, lord.AI_CreateAttackTargetLordIdentifierList());
	}

	[Fact]
	public void ACastleBesideAnEnemyNeedsFoodWhenItsFoodDoesNotLastOneBattle()
	{
		GameHost.NewGame();
		CastleInfo coldwater = GameHost.Game.GetCastle("Coldwater");
		// The threshold is exact: with food one below ConsumeFoodPerBattle, e.g. 499 against 500,
		// more food is needed, and at 500 it is not.
		coldwater.parameterInfo.food = ArmyInfo.ConsumeFoodPerBattle(coldwater.ArmyAmount()) - 1;
		Assert.True(coldwater.AI_NeedMoreFood());
		coldwater.parameterInfo.food++;
		Assert.False(coldwater.AI_NeedMoreFood());
	}

	[Fact]
	public void AttackTargetsAreTheLinkedEnemyCastlesSortedBySuccessRatio()
	{
		GameHost.NewGame();
		CastleInfo coldwater = GameHost.Game.GetCastle("Coldwater");
		foreach (CastleInfo castle in GameHost.Game.CreateCastleListWithLord(4))
		{
			SetArmy(castle, 0, 0);
		}

		List<CastleInfo> targets = coldwater.AI_CreateAttackSuccessRatioToLinkedCastleInfoListSorted();

		// The targets come highest ratio first: Glenholm, against an emptied castle, before
		// Ashford, and the top ratio exceeds 1.
		Assert.Equal(new List<string> { "Glenholm", "Ashford" }, targets.ConvertAll(castle => castle.baseInfo.name));
		Assert.True(coldwater.AI_AttackSuccessRatio(targets[0]) > coldwater.AI_AttackSuccessRatio(targets[1]));
		Assert.True(coldwater.AI_AttackSuccessRatio(targets[0]) > 1.0f);
	}
	#endregion
}
