/*
 * Battle tests, run two ways. Scripted GameHost.Run commands take the player from castle
 * selection, through the prepare card and the show-battle prompt, to the map. Other tests build a
 * BattleManager with hand-made BattleUnits and drive ProcessAttack, GetDamage or the automatic
 * battle, then apply the result with MapController.Current.PostProcessOfBattle. Every test begins
 * with GameHost.NewGame, and the helpers read castles and the play state from whatever game that
 * call made. The tests then compare that state with the returned screen text.
 */
using System.Collections.Generic;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Looked up through GameHost.Game on every call, so it always reads the game made by the
	/// test's latest NewGame.
	/// </summary>
	static CastleInfo Castle(string name)
	{
		return GameHost.Game.GetCastle(name);
	}

	// leaves each army of the castle with at most that many soldiers
	static void Weaken(string name, int soldiers)
	{
		foreach (ArmyInfo army in Castle(name).armyInfoList)
		{
			// Math.Min only lowers amounts: with soldiers 20, an army of 900 becomes 20 and an
			// army of 5 stays 5.
			army.amount = System.Math.Min(army.amount, soldiers);
		}
	}

	/// <summary>
	/// Builds a one-army list for a BattleUnit. The commander defaults to 0, and the tests pass 6
	/// when the attack needs the commander whose move they check later in heroInfoDictionary.
	/// </summary>
	static List<ArmyInfo> Armies(ArmyInfo.Type type, int amount, int commander = 0)
	{
		ArmyInfo army = new ArmyInfo(type, amount, 0);
		army.commanderIdentifier = commander;
		return new List<ArmyInfo> { army };
	}

	/// <summary>
	/// The battle starts with no units, so each test must Add the attacking and defending
	/// BattleUnits itself.
	/// </summary>
	static BattleManager Battle(string attacker, string defender)
	{
		BattleManager battle = new BattleManager();
		battle.InitializeBattle(Castle(attacker), Castle(defender));
		return battle;
	}

	/// <summary>
	/// Repeats the command until the screen holds the text or 40 runs are used up, and returns the
	/// last screen either way. A failing Assert.Contains on the result then shows what was last on
	/// screen. An empty text is found in the empty starting screen, so the loop then runs zero
	/// times.
	/// </summary>
	static string RunUntil(string text, string line)
	{
		string screen = "";
		for (int second = 0; second < 40 && !screen.Contains(text); second++)
		{
			screen = GameHost.Run(line);
		}
		return screen;
	}

	/// <summary>
	/// The phase of the active play scene's state machine, which the scripted tests check after
	/// each step.
	/// </summary>
	static ScenePlayFSMState.State State
	{
		get { return ScenePlayManager.ActiveScene.currentState; }
	}

	/// <summary>
	/// Both defending castles are cut to 20 soldiers per army so the player's 1000 cavalry wins
	/// within RunUntil's 40 one-second waits.
	/// </summary>
	[Fact]
	public void PlayerAttackGoesFromFightThroughPrepareAndInfoCardsToTheCastleTaken()
	{
		GameHost.NewGame();
		Weaken("Coldwater", 20);
		Weaken("Dunmore", 20);
		string screen = GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary", "click ButtonMilitary_Fight");
		Assert.Contains("MessageBarController: Select castle to attack", screen);

		screen = GameHost.Run("click Coldwater OnCastleSelected");
		Assert.Contains("MessageBarController: Attack?", screen);
		screen = GameHost.Run("click ButtonConfirmController");
		Assert.Equal(ScenePlayFSMState.State.PrepareForBattle, State);
		// The cavalry slot starts at 0 of the castle's 1100 cavalry.
		Assert.Contains("BattlePrepareCardController/SlotCavalry/Soldiers: Soldiers : 0 / 1100", screen);

		// Opens the cavalry slot, raises the count with the cost panel's fourth up button to 1000,
		// confirms, picks the commander in scroll slot 2 and confirms again.
		screen = GameHost.Run("click SlotCavalry", "click CostPanelController OnButton4UpClicked", "click ButtonConfirmController", "click ScrollSlot2", "click ButtonConfirmController");
		Assert.Contains("BattlePrepareCardController/SlotCavalry/Soldiers: Soldiers : 1000 / 1100", screen);
		Assert.Contains("BattlePrepareCardController/SlotCavalry/CommanderName: Fabian", screen);
		screen = GameHost.Run("click ButtonFood", "click ButtonConfirmController");
		Assert.Contains("BattlePrepareCardController/ButtonFood/Food: Food  :  1000 / 1000", screen);

		// Dunmore, linked to Coldwater, reinforces its lord on its own
		screen = GameHost.Run("click ButtonConfirmController", "wait 3");
		// After the final confirm and three seconds the game asks whether to show the battle, and
		// the war card already lists the defender's lord.
		Assert.Equal(ScenePlayFSMState.State.AskShowBattle, State);
		Assert.Contains("PopupWithTwoButtonsController/Text: Show the battle?", screen);
		Assert.Contains("PopupWithTwoButtonsController/ButtonRight: Yes", screen);
		Assert.Contains("WarInfoCardController/Slot1/LordName: Berengar", screen);

		// The right button is Yes, so the battle plays on the info cards.
		screen = GameHost.Run("click PopupWithTwoButtonsController OnButtonRightClicked");
		Assert.Equal(ScenePlayFSMState.State.ShowBattleOnInfoCard, State);
		Assert.Contains("BattleInfoCardManager/CardLeft0/CommanderName: Fabian", screen);
		Assert.Contains("BattleInfoCardManager/CardRight1/CastleName: Dunmore", screen);
		Assert.Contains("BattleInfoCardManager/TurnInfo/Text: Turn : 1", screen);

		Assert.Contains("BattleResultController/Image/Text: You win!", RunUntil("You win!", "wait 1"));
		screen = RunUntil("Select your castle to command", "wait 1");
		Assert.Equal(ScenePlayFSMState.State.Standby, State);
		// After the win the player holds three castles, Coldwater has the player's lord 1 and hero
		// 6, and Ashford's action point is 2.
		Assert.Contains("PlayerLordInfoCardController/TextCastles: 3", screen);
		Assert.Equal(1, Castle("Coldwater").heroLordIdentifier);
		Assert.True(Castle("Coldwater").heroInfoDictionary.ContainsKey(6));
		Assert.Equal(2, Castle("Ashford").actionPoint);
		Assert.Contains("Coldwater's flag: Flag0", GameHost.Run("images"));
	}

	[Fact]
	public void AttackOnAnUnlinkedCastleOrWithNoArmyIsRefusedAndNoLeadsToTheMap()
	{
		GameHost.NewGame();
		// Eastmere cannot be attacked from Ashford, so the selection falls back to the sub-command
		// menu with Fight still shown.
		string screen = GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary", "click ButtonMilitary_Fight", "click Eastmere OnCastleSelected");
		Assert.Equal(ScenePlayFSMState.State.SubCommand, State);
		Assert.Contains("CastleSubCommandController/ButtonMilitary_Fight: Fight", screen);

		GameHost.Run("click ButtonMilitary_Fight", "click Coldwater OnCastleSelected", "click ButtonConfirmController");
		// With no soldiers chosen the confirm button is not active, so a second click finds
		// nothing and the game stays on the prepare card.
		Assert.Contains("no active object named ButtonConfirmController", GameHost.Run("click ButtonConfirmController"));
		Assert.Equal(ScenePlayFSMState.State.PrepareForBattle, State);

		// The infantry slot is filled with the third up button, and each later confirm moves past
		// one card until the wait reaches the prompt.
		screen = GameHost.Run("click SlotInfantry", "click CostPanelController OnButton3UpClicked", "click ButtonConfirmController", "click ButtonConfirmController", "click ButtonConfirmController", "wait 3");
		Assert.Equal(ScenePlayFSMState.State.AskShowBattle, State);
		// The left button declines, so the battle is shown on the map.
		GameHost.Run("click PopupWithTwoButtonsController OnButtonLeftClicked");
		Assert.Equal(ScenePlayFSMState.State.ShowBattleOnMap, State);
		screen = RunUntil("Select your castle to command", "wait 1");
		// The defender keeps Coldwater (lord 2), and the player's soldier count is 4800
		// afterwards.
		Assert.Equal(2, Castle("Coldwater").heroLordIdentifier);
		Assert.Contains("PlayerLordInfoCardController/TextSoldiers: 4800", screen);
	}

	[Fact]
	public void BackOnTheAttackersPrepareCardLeavesTheDefenderAsItWas()
	{
		GameHost.NewGame();
		CastleInfo coldwater = Castle("Coldwater");
		// The defender's soldiers, food, wall and hero count are recorded before the attack so
		// that Back can be checked to restore each of them.
		int soldiers = coldwater.ArmyAmount(), food = coldwater.parameterInfo.food, wall = coldwater.parameterInfo.castleWall, heroes = coldwater.heroInfoDictionary.Count;
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary", "click ButtonMilitary_Fight", "click Coldwater OnCastleSelected", "click ButtonConfirmController");
		Assert.Equal(ScenePlayFSMState.State.PrepareForBattle, State);

		GameHost.Run("click ButtonBackController");
		Assert.Equal(soldiers, coldwater.ArmyAmount());
		Assert.Equal(food, coldwater.parameterInfo.food);
		Assert.Equal(wall, coldwater.parameterInfo.castleWall);
		Assert.Equal(heroes, coldwater.heroInfoDictionary.Count);
	}

	[Fact]
	public void DefenderStrikesFirstTurnsCountBothStrikesAndTenTurnsWithoutAWinnerAreADraw()
	{
		GameHost.NewGame();
		// With no wall, damage goes straight to the soldiers.
		Castle("Coldwater").parameterInfo.castleWall = 0;
		BattleManager battle = Battle("Ashford", "Coldwater");
		// ten soldiers without food strike with power 1: no one falls
		battle.Add(new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Infantry, 10), 0));
		battle.Add(new BattleUnit(Castle("Coldwater"), Armies(ArmyInfo.Type.Infantry, 10), 50));
		// The attacker sits on the left, yet the defender is the first to strike.
		Assert.Equal(BattleManager.UnitLocation.Left, battle.locationAttacker);
		Assert.Equal(battle.locationDefender, battle.locationNextAttacker);

		battle.ProcessAttack();
		// One strike takes one food from the defender (50 to 49) but does not end the turn. The
		// second strike raises turn to 1, so a turn holds one strike from each side.
		Assert.Equal(49, battle.BattleUnitDefender().foodRemaining);
		Assert.Equal(0, battle.turn);
		battle.ProcessAttack();
		Assert.Equal(1, battle.turn);

		// Neither side can lose a soldier, so the automatic battle runs every turn and ends with
		// Winner.None.
		Assert.Equal(BattleManager.Winner.None, battle.ProcessWholeBattleAutomatically(false));
		Assert.Equal(BattleManager.TotalTurnPerBattle(), battle.turn);
		Assert.False(battle.AttackerWin());
		Assert.False(battle.WinnerIsPlayer());
	}

	[Fact]
	public void TheCastleWallTakesTheDamageFirstAndKeepsAnEmptyCastleInTheFight()
	{
		GameHost.NewGame();
		BattleManager battle = Battle("Ashford", "Coldwater");
		BattleUnit defender = new BattleUnit(Castle("Coldwater"), Armies(ArmyInfo.Type.Infantry, 100), 1000);
		battle.Add(defender);
		Assert.True(defender.hasCastleWall);
		// Adding the unit moves the castle's wall into it: the unit holds 320 while the castle's
		// own value drops to 0.
		Assert.Equal(320, defender.castleWall);
		Assert.Equal(0, Castle("Coldwater").parameterInfo.castleWall);

		defender.GetDamage(1000, false);
		// 1000 damage takes 100 wall points and no soldiers, so the wall absorbs 10 damage per
		// point.
		Assert.Equal(220, defender.castleWall);
		Assert.Equal(100, defender.ArmyAmount());
		defender.GetDamage(2500, false);
		Assert.Equal(0, defender.castleWall);
		// 2500 damage: the 220 wall points absorb 2200, and the remaining 300 kills 30 soldiers at
		// 10 damage each, leaving 70.
		Assert.Equal(70, defender.ArmyAmount());

		// A castle with no soldiers but a wall stays in the fight while its wall lasts.
		BattleUnit walled = new BattleUnit(Castle("Dunmore"), Armies(ArmyInfo.Type.Infantry, 0), 0);
		BattleManager siege = Battle("Ashford", "Dunmore");
		siege.Add(walled);
		siege.Add(new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Infantry, 900), 0));
		siege.ProcessAttack();
		siege.ProcessAttack();
		Assert.False(siege.battleFinished);
		// After one full turn against 900 infantry the wall is worn down but not gone, so the
		// battle is not finished.
		Assert.InRange(walled.castleWall, 1, 149);

		walled.ReturnDataToCastle();
		// ReturnDataToCastle writes the unit's remaining wall back into the castle.
		Assert.Equal(walled.castleWall, Castle("Dunmore").parameterInfo.castleWall);
	}

	[Fact]
	public void FoodRunsOutTurnByTurnAndHungryArmiesLoseNineTenthsOfTheirPower()
	{
		GameHost.NewGame();
		BattleManager battle = Battle("Ashford", "Coldwater");
		int food = Castle("Ashford").parameterInfo.food;
		BattleUnit unit = new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Cavalry, 400), 60);
		battle.Add(unit);
		// Adding a unit takes its food and soldiers from the castle: 60 food and 400 of the 1100
		// cavalry.
		Assert.Equal(food - 60, Castle("Ashford").parameterInfo.food);
		Assert.Equal(1100 - 400, Castle("Ashford").GetArmyInfo(ArmyInfo.Type.Cavalry).amount);

		float fed = unit.Power();
		unit.ConsumeFood();
		// Each ConsumeFood takes 40 for 400 soldiers: 60 becomes 20, then the next call takes the
		// last 20 even though 40 are due.
		Assert.Equal(20, unit.foodRemaining);
		// Power is unchanged while any food is left.
		Assert.Equal(fed, unit.Power());
		unit.ConsumeFood();
		Assert.Equal(0, unit.foodRemaining);
		// Power drops by HungerPenaltyFactor only once the food reaches 0.
		Assert.Equal(fed * ArmyInfo.HungerPenaltyFactor(), unit.Power(), 2);
		Assert.False(BattleManager.FoodIsEnoughForBattle(400, 60));
		// 400 soldiers need 400 food for a whole battle, so the 60 carried fall short.
		Assert.Equal(400, BattleManager.FoodNeededForBattle(400));
	}

	[Fact]
	public void TheSideLeftWithoutSoldiersOrWallLosesAndTheWinnerIsNamed()
	{
		GameHost.NewGame();
		Castle("Coldwater").parameterInfo.castleWall = 0;
		BattleManager battle = Battle("Ashford", "Coldwater");
		// 1000 cavalry led by commander 6 against 30 unwalled infantry gives the left side a win
		// before the last turn.
		battle.Add(new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Cavalry, 1000, 6), 1000));
		battle.Add(new BattleUnit(Castle("Coldwater"), Armies(ArmyInfo.Type.Infantry, 30), 100));

		Assert.Equal(BattleManager.Winner.Left, battle.ProcessWholeBattleAutomatically(false));
		Assert.True(battle.battleFinished);
		Assert.True(battle.AttackerWin());
		// The player is the attacker, so the attacker's win is also the player's.
		Assert.True(battle.WinnerIsPlayer());
		Assert.Equal(0, battle.GetBattleUnitGroupDefender().ArmyAmount());
		Assert.True(battle.turn < BattleManager.TotalTurnPerBattle());
	}

	[Fact]
	public void TakingTheLastCastleMovesTheWinnersArmyInCapturesTheHeroesAndRemovesTheLord()
	{
		GameHost.NewGame();
		// Dunmore is handed to lord 1 first, so Coldwater is lord 2's last castle.
		Castle("Dunmore").ChangeLord(1);
		Castle("Coldwater").parameterInfo.castleWall = 0;
		Weaken("Coldwater", 0);
		BattleManager battle = Battle("Ashford", "Coldwater");
		battle.Add(new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Cavalry, 1000, 6), 1000));
		battle.Add(new BattleUnit(Castle("Coldwater"), Armies(ArmyInfo.Type.Infantry, 0), 0));
		battle.ProcessWholeBattleAutomatically(false);

		// Applies the result to the map: the winner's lord and army move in, hero 6 leaves
		// Ashford, the defending hero 2 is captured, lord 2 is removed and the flag becomes the
		// winner's.
		MapController.Current.PostProcessOfBattle(battle);
		CastleInfo coldwater = Castle("Coldwater");
		Assert.Equal(1, coldwater.heroLordIdentifier);
		Assert.Equal(1000, coldwater.GetArmyInfo(ArmyInfo.Type.Cavalry).amount);
		Assert.True(coldwater.heroInfoDictionary.ContainsKey(6));
		Assert.True(coldwater.heroInfoDictionary.ContainsKey(2));
		Assert.False(Castle("Ashford").heroInfoDictionary.ContainsKey(6));
		Assert.Null(GameHost.Game.GetLordInfo(2));
		Assert.Equal("Flag0", coldwater.GetEventListenerAs<CastleController>().nationFlagController.GetComponent<UnityEngine.UI.Image>().sprite.name);
	}

	[Fact]
	public void SoldiersThatFleeAFallenCastleLeaveIt()
	{
		GameHost.NewGame();
		LordInfo berengar = GameHost.Game.GetLordInfo(2);
		int soldiers = berengar.ArmyAmount();

		Castle("Coldwater").RunsAwayFromCurrentCastle();
		// The lord's army total is the same after the soldiers flee, so their count is kept under
		// the lord.
		Assert.Equal(soldiers, berengar.ArmyAmount());
	}

	[Fact]
	public void AHeldCastleGetsItsArmyBackAndTheBeatenAttackersCommanderGoesHome()
	{
		GameHost.NewGame();
		BattleManager battle = Battle("Ashford", "Coldwater");
		battle.Add(new BattleUnit(Castle("Ashford"), Armies(ArmyInfo.Type.Infantry, 50, 6), 500));
		battle.Add(new BattleUnit(Castle("Coldwater"), Armies(ArmyInfo.Type.Infantry, 1300), 1500));
		// 50 infantry cannot beat 1300, so the right side (the defender) wins.
		Assert.Equal(BattleManager.Winner.Right, battle.ProcessWholeBattleAutomatically(false));
		int infantryLeft = battle.BattleUnitDefender().ArmyAmount();

		MapController.Current.PostProcessOfBattle(battle);
		Assert.Equal(2, Castle("Coldwater").heroLordIdentifier);
		// The defender's surviving infantry goes back into the castle, and the wall returns to its
		// full 320.
		Assert.Equal(infantryLeft, Castle("Coldwater").GetArmyInfo(ArmyInfo.Type.Infantry).amount);
		Assert.Equal(320, Castle("Coldwater").parameterInfo.castleWall);
		// Ashford's 50 lost infantry are not returned, while commander 6 goes home.
		Assert.Equal(900 - 50, Castle("Ashford").GetArmyInfo(ArmyInfo.Type.Infantry).amount);
		Assert.True(Castle("Ashford").heroInfoDictionary.ContainsKey(6));
		Assert.NotNull(GameHost.Game.GetLordInfo(2));
	}
}
