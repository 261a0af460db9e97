/*
 * Exercises the castle command menus of a fresh first-scenario game. It feeds host command lines
 * through GameHost.Run, checks the screen text that comes back, and then checks the game objects
 * behind that screen. Each test starts with GameHost.NewGame, so castles, heroes, gold and action
 * points begin from the same seeded state, and the expected numbers hold only for that state.
 * Helpers look up castles and heroes by display name and read the play scene's state machine. Some
 * tests also call the CastleInfo, ArmyInfo and MarketInfo formulas directly and change GameInfo
 * settings to see how results scale.
 */
using System;
using System.Linq;
using Xunit;

// The commands a castle carries out at home: info, rule, develop, train, wall, market trade, hunt, recruit.
public class HomeCommandTests
{
	/// <summary>
	/// The notice the popup shows when a command needs an action point and the castle has none
	/// left.
	/// </summary>
	const string NoActionPoint = "NoticePopupController/Background/Text: No action point!";

	/// <summary>
	/// Takes the first castle with that display name; First throws if none matches, which fails the
	/// test.
	/// </summary>
	static CastleInfo Castle(string name)
	{
		return GameHost.Game.castleInfoDictionary.Values.First(castle => castle.baseInfo.name == name);
	}

	/// <summary>
	/// Returns the hero's identifier, the form the formula methods take as their commander
	/// argument; elsewhere 0 is passed for no commander.
	/// </summary>
	static int Hero(string name)
	{
		return GameHost.Game.heroInfoDictionary.Values.First(hero => hero.name == name).identifier;
	}

	/// <summary>
	/// The active play scene's current state, read after steps to check where the menus have led.
	/// </summary>
	static ScenePlayFSMState.State State
	{
		get { return ScenePlayManager.ActiveScene.currentState; }
	}

	[Fact]
	public void InfoCommandsShowArmiesHeroesAndLordsAndSpendNothing()
	{
		GameHost.NewGame();
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary");
		string screen = GameHost.Run("click ButtonMilitary_Info");
		Assert.Contains("MilitaryInfoCardController/Army0/Name: Gladiator", screen);
		Assert.Contains("MilitaryInfoCardController/Army2/Amount: 1100", screen);
		Assert.Contains("MilitaryInfoCardController/TextPower: 4687", screen);
		// Escape from an info card steps back one level to the sub-command list, not to the map.
		Assert.Contains("CastleSubCommandController/ButtonMilitary_Info: Info", GameHost.Run("key Escape"));

		GameHost.Run("key Escape", "click ButtonHero");
		screen = GameHost.Run("click ButtonHero_Info");
		Assert.Contains("CommonScrollListController/Title: Hero info", screen);
		Assert.Contains("ScrollSlot0/Name: Aldric", screen);
		Assert.Contains("ScrollSlot2/Name: Fabian", screen);

		GameHost.Run("key Escape", "key Escape", "click ButtonDiplomacy");
		screen = GameHost.Run("click ButtonDiplomacy_Info");
		Assert.Contains("MessageBarController: Select alliance of Aldric", screen);
		Assert.Contains("PlayerLordInfoCardController/TextCastles: 2", screen);
		Assert.Contains("CastleSubCommandController/ButtonDiplomacy_Info: Info", GameHost.Run("click ButtonBackController"));
		// None of the info screens above spends an action point, so the castle still has all
		// three.
		Assert.Equal(3, Castle("Ashford").actionPoint);

		GameHost.Run("key Escape", "key Escape", "click Coldwater OnCastleSelected");
		screen = GameHost.Run("click ButtonInfoKingdom");
		Assert.Contains("OtherLordInfoCardController/TextName: Berengar", screen);
		Assert.Contains("OtherLordInfoCardController/TextAlliance: None", screen);
		GameHost.Run("key Escape");
		Assert.Contains("MilitaryInfoCardController/TextName: Coldwater", GameHost.Run("click ButtonInfoMilitary"));
		GameHost.Run("key Escape");
		screen = GameHost.Run("click ButtonInfoHero");
		Assert.Contains("ScrollSlot0/Name: Berengar", screen);
		Assert.Contains("ScrollSlot1/Name: Isolde", screen);
		screen = GameHost.Run("key Escape");
		Assert.Contains("CastleMainCommandController/ButtonInfoHero: Hero Info", screen);
		// Backing out of the other castle's hero list returns to that castle's main commands, and
		// the scene stays in OtherCastleSelected rather than going to Standby.
		Assert.Equal(ScenePlayFSMState.State.OtherCastleSelected, State);
	}

	[Fact]
	public void DelegateGivesTheCastleToItsRulerAndRuleDirectlyTakesItBackUnlessItHasNoHeroes()
	{
		GameHost.NewGame();
		CastleInfo briarwood = Castle("Briarwood");
		GameHost.Run("click Briarwood OnCastleSelected", "click ButtonCastle");
		// Delegating hands the castle to its ruler, so its command list shrinks to Rule Directly
		// and it is no longer player-ruled.
		string screen = GameHost.Run("click ButtonCastle_Delegate");
		Assert.Contains("CastleMainCommandController/ButtonRuleDirectly: Rule Directly", screen);
		Assert.DoesNotContain("ButtonResource", screen);
		Assert.False(briarwood.RuledByPlayer());

		screen = GameHost.Run("click ButtonRuleDirectly");
		Assert.Contains("CastleMainCommandController/ButtonResource: Resource", screen);
		Assert.True(briarwood.RuledByPlayer());
		// Taking the castle back leaves its action points at 3.
		Assert.Equal(3, briarwood.actionPoint);

		GameHost.Run("key Escape");
		// Moving every hero out to Ashford drops player rule on its own, with no delegate command.
		briarwood.MoveHeroTo(Castle("Ashford"), briarwood.heroInfoDictionary.Keys.ToList());
		Assert.False(briarwood.RuledByPlayer());
		GameHost.Run("click Briarwood OnCastleSelected");
		screen = GameHost.Run("click ButtonRuleDirectly");
		Assert.Contains("NoticePopupController/Background/Text: No heroes in this castle!", screen);
		Assert.Contains("CastleMainCommandController/ButtonRuleDirectly: Rule Directly", screen);
		Assert.False(briarwood.RuledByPlayer());
		Assert.Equal(ScenePlayFSMState.State.PlayerCastleSelected, State);
		// The refusal happens before any sub-command state is entered, so the previous state is
		// not SubCommand either.
		Assert.NotEqual(ScenePlayFSMState.State.SubCommand, ScenePlayManager.ActiveScene.OldState());
		// Clicking the notice dismisses it.
		Assert.DoesNotContain("NoticePopupController", GameHost.Run("click NoticePopupController OnClicked"));
	}

	// main command, sub command, cost button, commander slot, the develop card's title, value before and after, the castle card after
	[Theory]
	[InlineData("ButtonCastle", "ButtonCastle_BuildFarm", "OnButton3UpClicked", 1, "Build Farm", "662", "786", "TextFarm: 356")]
	[InlineData("ButtonCastle", "ButtonCastle_BuildMarket", "OnButton2UpClicked", 0, "Build Market", "574", "644", "TextMarket: 292")]
	[InlineData("ButtonCastle", "ButtonCastle_HoldFestival", "OnButton2UpClicked", 0, "Hold Festival", "75", "92", "TextLoyalty: 92")]
	[InlineData("ButtonMilitary", "ButtonMilitary_BuildCastleWall", "OnButton3UpClicked", 0, "Build Castle Wall", "350", "371", "TextCastleWall: 371")]
	[InlineData("ButtonMilitary", "ButtonMilitary_Train", "OnButton3UpClicked", 2, "Military Training", "4425", "4610", "TextPower: 4872")]
	public void DevelopCommandsTakeACostAndACommanderThenChangeTheCastle(string main, string sub, string costButton, int slot, string title, string before, string after, string castleCard)
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		int gold = ashford.parameterInfo.gold;
		GameHost.Run("click Ashford OnCastleSelected", "click " + main);
		string screen = GameHost.Run("click " + sub);
		Assert.Contains("DevelopInfoCardController/Title: " + title, screen);
		Assert.Contains("DevelopInfoCardController/TextValue: " + before, screen);
		Assert.Contains("CostPanelController: Select expense", screen);
		// Expected gold spent is 100 for training. A hundreds-button press costs 50 for the other
		// development commands, and a tens press costs 10.
		int cost = sub.EndsWith("Train") ? 100 : costButton == "OnButton3UpClicked" ? 50 : 10;
		Assert.Contains("DevelopInfoCardController/TextCost: " + cost, GameHost.Run("click CostPanelController " + costButton));

		// Confirming the cost opens the commander list. Escape from there returns to the cost
		// panel, and a second confirm reopens the list.
		Assert.Contains("CommonScrollListController/Title: Select Commander", GameHost.Run("click ButtonConfirmController"));
		Assert.Contains("CostPanelController: Select expense", GameHost.Run("key Escape"));
		GameHost.Run("click ButtonConfirmController");
		// Picking a commander updates the preview value before anything is committed.
		Assert.Contains("DevelopInfoCardController/TextNewValue: " + after, GameHost.Run("click ScrollSlot" + slot));

		screen = GameHost.Run("click ButtonConfirmController");
		Assert.Contains("CastleInfoCardController/" + castleCard, screen);
		Assert.Contains("CastleInfoCardController/TextGold: " + (gold - cost), screen);
		// One command spends one of the three action points, and afterwards the scene stays in
		// SubCommand.
		Assert.Contains("ActionPointController: Action Point : 2", screen);
		Assert.Equal(gold - cost, ashford.parameterInfo.gold);
		Assert.Equal(ScenePlayFSMState.State.SubCommand, State);
	}

	[Fact]
	public void DevelopEffectsGrowWithCostAndTheCommandersAbility()
	{
		GameHost.NewGame();
		int aldric = Hero("Aldric"), elena = Hero("Elena"), fabian = Hero("Fabian");
		// Development grows with gold: a farm gets 20 at no cost and 40 for 50 gold. The
		// commander's ability adds on top of that, for example Elena raises 40 to 56 and Aldric
		// raises the market's 40 to 54. Castle walls have no base amount, giving 0 at no cost.
		Assert.Equal(new[] { 20, 40, 56 }, new[] { CastleInfo.BuildFarmAmount(0, 0), CastleInfo.BuildFarmAmount(50, 0), CastleInfo.BuildFarmAmount(50, elena) });
		Assert.Equal(new[] { 20, 40, 54 }, new[] { CastleInfo.BuildMarketAmount(0, 0), CastleInfo.BuildMarketAmount(50, 0), CastleInfo.BuildMarketAmount(50, aldric) });
		Assert.Equal(new[] { 10, 20, 28 }, new[] { CastleInfo.HoldFestivalAmount(0, 0), CastleInfo.HoldFestivalAmount(50, 0), CastleInfo.HoldFestivalAmount(50, aldric) });
		Assert.Equal(new[] { 0, 16, 21 }, new[] { CastleInfo.BuildCastleWallAmount(0, 0), CastleInfo.BuildCastleWallAmount(50, 0), CastleInfo.BuildCastleWallAmount(50, aldric) });

		// The High effect setting scales the same 40 by 1.5, giving 60.
		GameHost.Game.effectOfDevelopmentCommand = GameInfo.EffectDevelopmentCommand.High;
		Assert.Equal(60, CastleInfo.BuildFarmAmount(50, 0));

		ArmyInfo army = new ArmyInfo(ArmyInfo.Type.Infantry, 100, 0);
		// Training with no gold and no commander still adds 5, and 100 gold with Fabian as
		// commander adds 10 more, reaching 15.
		army.Train(0, 0);
		Assert.Equal(5, army.training);
		army.Train(100, fabian);
		Assert.Equal(15, army.training);
		army.training = 98;
		// 98 plus 5 would pass the limit, so training is clamped to TrainingMaxValue.
		army.Train(0, 0);
		Assert.Equal(ArmyInfo.TrainingMaxValue(), army.training);

		CastleInfo ashford = Castle("Ashford");
		// Farm 490 plus 56 from BuildFarm(50, Elena) overshoots, and so does loyalty 95 plus 28
		// from the festival; each value stops at its maximum.
		ashford.parameterInfo.farm = 490;
		ashford.parameterInfo.loyalty = 95;
		ashford.BuildFarm(50, elena);
		ashford.HoldFestival(50, aldric);
		Assert.Equal(CastleInfo.BuildValueMax(), ashford.parameterInfo.farm);
		Assert.Equal(CastleInfo.LoyaltyMax(), ashford.parameterInfo.loyalty);

		ashford.parameterInfo.gold = 30;
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonCastle");
		// With only 30 gold, the cost panel's maximum is the castle's gold.
		Assert.Contains("CostPanelController: Select expense | Max Gold : 30", GameHost.Run("click ButtonCastle_BuildFarm"));
		// A hundreds press asks for more than 30, so the cost is capped at 30 and the preview
		// leaves 0 gold. A ones down press then takes 1 off, giving 29, and a larger down press
		// stops the cost at 0 rather than going negative.
		string screen = GameHost.Run("click CostPanelController OnButton3UpClicked");
		Assert.Contains("DevelopInfoCardController/TextCost: 30", screen);
		Assert.Contains("DevelopInfoCardController/TextGold: 0", screen);
		Assert.Contains("DevelopInfoCardController/TextCost: 29", GameHost.Run("click CostPanelController OnButton1DownClicked"));
		Assert.Contains("DevelopInfoCardController/TextCost: 0", GameHost.Run("click CostPanelController OnButton7DownClicked"));
	}

	[Fact]
	public void PurchaseAndSellTradeFoodForGoldAtTheMarketPrice()
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonResource");
		string screen = GameHost.Run("click ButtonResource_Purchase");
		// 2930 is the food that the castle's 2930 gold buys at the normal price, where one food
		// costs one gold.
		Assert.Contains("CostPanelController: How much food? | Max Food : 2930", screen);
		Assert.Contains("CommandInfoCardController/Title: Merchant", screen);
		// The ten-thousands press asks for more than the maximum, so the amount clamps to 2930.
		// Gold after (Row3) becomes 0, and food after (Row4) is 4996 + 2930 = 7926.
		screen = GameHost.Run("click CostPanelController OnButton5UpClicked");
		Assert.Contains("CommandInfoCardController/Row3Value: 0", screen);
		Assert.Contains("CommandInfoCardController/Row4Value: 7926", screen);
		// Resetting to 0 and pressing hundreds twice sets 200 food, which leaves 2930 - 200 = 2730
		// gold.
		GameHost.Run("click CostPanelController OnButton7DownClicked", "click CostPanelController OnButton3UpClicked");
		screen = GameHost.Run("click CostPanelController OnButton3UpClicked");
		Assert.Contains("CommandInfoCardController/Row3Value: 2730", screen);
		screen = GameHost.Run("click ButtonConfirmController");
		Assert.Contains("CastleInfoCardController/TextGold: 2730", screen);
		Assert.Contains("CastleInfoCardController/TextFood: 5196", screen);
		Assert.Contains("ActionPointController: Action Point : 2", screen);
		// After a market trade the scene returns to castle selection, unlike the develop commands,
		// which stay in SubCommand.
		Assert.Equal(ScenePlayFSMState.State.PlayerCastleSelected, State);

		GameHost.Run("click ButtonResource");
		Assert.Contains("Max Food : 5196", GameHost.Run("click ButtonResource_Sell"));
		// Selling 1000 food with the thousands press gives 1000 gold (2730 + 1000 = 3730), and
		// food drops from 5196 to 4196.
		Assert.Contains("CommandInfoCardController/Row3Value: 3730", GameHost.Run("click CostPanelController OnButton4UpClicked"));
		screen = GameHost.Run("click ButtonConfirmController");
		Assert.Contains("CastleInfoCardController/TextFood: 4196", screen);
		Assert.Contains("ActionPointController: Action Point : 1", screen);
		Assert.Equal(3730, ashford.parameterInfo.gold);
		Assert.Equal(4196, ashford.parameterInfo.food);
	}

	[Fact]
	public void MarketPriceFollowsTheFoodPriceSettingAndCostsAtLeastOneGold()
	{
		GameHost.NewGame();
		DateInfo date = GameHost.Game.dateInfo;
		// At the normal price, gold equals food. High makes food 1.5 times dearer (200 becomes
		// 300), Low halves it (200 becomes 100), and FoodAmountWithGold is the inverse.
		Assert.Equal(200, MarketInfo.GoldAmountWithFood(date, 200));
		GameHost.Game.foodPrice = GameInfo.FoodPrice.High;
		Assert.Equal(300, MarketInfo.GoldAmountWithFood(date, 200));
		Assert.Equal(200, (int)MarketInfo.FoodAmountWithGold(date, 300));
		GameHost.Game.foodPrice = GameInfo.FoodPrice.Low;
		Assert.Equal(100, MarketInfo.GoldAmountWithFood(date, 200));
		// Half of one food rounds up to 1 gold, so a trade never costs nothing.
		Assert.Equal(1, MarketInfo.GoldAmountWithFood(date, 1));

		CastleInfo ashford = Castle("Ashford");
		int gold = ashford.parameterInfo.gold, food = ashford.parameterInfo.food;
		// With the Low price still set, selling 100 food brings 50 gold and buying 300 food then
		// costs 150. Gold therefore ends 100 below the start and food 200 above it.
		ashford.SellFood(100);
		Assert.Equal(gold + 50, ashford.parameterInfo.gold);
		ashford.BuyFood(300);
		Assert.Equal(gold - 100, ashford.parameterInfo.gold);
		Assert.Equal(food + 200, ashford.parameterInfo.food);
	}

	[Fact]
	public void HuntBringsFoodByPopulationAndTheCommandersWar()
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonResource");
		string screen = GameHost.Run("click ButtonResource_Hunt");
		// Hunting with no hero chosen yields 55 food.
		Assert.Contains("CommandInfoCardController/Row3Value: 55", screen);
		Assert.Contains("CommonScrollListController/Title: Select Hero", screen);
		// Choosing the first hero raises the yield to 98, since food after is 4996 + 98 = 5094.
		// Clicking the same slot again deselects the hero and the yield falls back to 55, so the
		// third click selects the hero again before confirming.
		Assert.Contains("CommandInfoCardController/Row4Value: 5094", GameHost.Run("click ScrollSlot0"));
		Assert.Contains("CommandInfoCardController/Row3Value: 55", GameHost.Run("click ScrollSlot0"));
		GameHost.Run("click ScrollSlot0");
		screen = GameHost.Run("click ButtonConfirmController");
		Assert.Contains("CastleInfoCardController/TextFood: 5094", screen);
		Assert.Contains("ActionPointController: Action Point : 2", screen);
		// Once a hunt is confirmed, the confirm button is removed.
		Assert.DoesNotContain("ButtonConfirmController", screen);

		Assert.Equal(55, ashford.FoodAmountWithHunt(0));
		GameHost.Game.gettingFoodByHunt = GameInfo.GettingFoodByHunt.High;
		// The High hunting setting scales 55 by 1.5 to 82.5, which comes back as 82.
		Assert.Equal(82, ashford.FoodAmountWithHunt(0));
	}

	[Fact]
	public void RecruitTakesATypeAndAnAmountFromThePopup()
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary");
		string screen = GameHost.Run("click ButtonMilitary_Recruit");
		Assert.Contains("RecruitPopupController/Slot1/ArmyName: Lancer", screen);
		// Row2 pairs the castle's soldiers with its recruits: 2400 soldiers and 124 recruits.
		Assert.Contains("CommandInfoCardController/Row2Value: 2400 / 124", screen);

		// Lancers cost 2 gold each, so 2930 gold would allow 1465. There are fewer recruits than
		// that, so the maximum is 124.
		Assert.Contains("CostPanelController: Select soldiers | Max : 124", GameHost.Run("click RecruitPopupController OnButtonLancerClicked"));
		// Ten lancers give 2410 soldiers and 114 recruits, leave 2930 - 10 × 2 = 2910 gold, and
		// the loyalty preview shows 74.
		screen = GameHost.Run("click CostPanelController OnButton2UpClicked");
		Assert.Contains("CommandInfoCardController/Row2Value: 2410 / 114", screen);
		Assert.Contains("CommandInfoCardController/Row3Value: 2910", screen);
		Assert.Contains("CommandInfoCardController/Row4Value: 74", screen);
		screen = GameHost.Run("key Escape");
		// Escape cancels the chosen amount and restores the gold preview.
		Assert.Contains("RecruitPopupController/Slot1/Amount: 0", screen);
		Assert.Contains("CommandInfoCardController/Row3Value: 2930", screen);

		GameHost.Run("click RecruitPopupController OnButtonCavalryClicked", "click CostPanelController OnButton2UpClicked");
		screen = GameHost.Run("click ButtonConfirmController");
		// Ten cavalry at 3 gold each leave 2900 gold, and cavalry ends at 1110.
		Assert.Contains("CastleInfoCardController/TextGold: 2900", screen);
		Assert.Contains("CastleInfoCardController/TextRecruit: 114", screen);
		Assert.Contains("CastleInfoCardController/TextSoldiers: 2410", screen);
		Assert.Contains("CastleInfoCardController/TextLoyalty: 74", screen);
		Assert.Contains("ActionPointController: Action Point : 2", screen);
		Assert.Equal(1110, ashford.GetArmyInfo(ArmyInfo.Type.Cavalry).amount);
		Assert.Equal(18395, ashford.parameterInfo.population);
	}

	[Fact]
	public void RecruitCostsByTypeAndIsBoundedByGoldAndRecruits()
	{
		GameHost.NewGame();
		Assert.Equal(new[] { 1f, 2f, 3f }, new[] { ArmyInfo.RecruitCost(ArmyInfo.Type.Infantry), ArmyInfo.RecruitCost(ArmyInfo.Type.Lancer), ArmyInfo.RecruitCost(ArmyInfo.Type.Cavalry) });
		// The cap is gold divided by the unit cost, rounded down: 100 / 3 gives 33, and no gold
		// gives 0.
		Assert.Equal(33, ArmyInfo.RecruitMaxAmount(ArmyInfo.Type.Cavalry, 100));
		Assert.Equal(0, ArmyInfo.RecruitMaxAmount(ArmyInfo.Type.Infantry, 0));
		GameHost.Game.militaryRecruitCost = GameInfo.MilitaryRecruitCost.High;
		// The High recruit cost setting scales cavalry's 3 by 1.5 to 4.5. Normal is restored
		// afterwards because the same GameInfo drives the rest of the test.
		Assert.Equal(4.5f, ArmyInfo.RecruitCost(ArmyInfo.Type.Cavalry));
		GameHost.Game.militaryRecruitCost = GameInfo.MilitaryRecruitCost.Normal;

		Castle("Ashford").parameterInfo.gold = 100;
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonMilitary", "click ButtonMilitary_Recruit");
		Assert.Contains("Select soldiers | Max : 33", GameHost.Run("click RecruitPopupController OnButtonCavalryClicked"));
		GameHost.Run("key Escape");
		Assert.Contains("Select soldiers | Max : 100", GameHost.Run("click RecruitPopupController OnButtonInfantryClicked"));
		GameHost.Run("key Escape");
		Castle("Ashford").parameterInfo.gold = 2930;
		// With 100 gold, gold bounds the maximum: 33 cavalry or 100 infantry. With 2930 gold, the
		// 124 recruits bound it instead.
		Assert.Contains("Select soldiers | Max : 124", GameHost.Run("click RecruitPopupController OnButtonInfantryClicked"));
	}

	[Fact]
	public void WithNoActionPointOnlyInfoAndDelegateAreCarriedOut()
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		GameHost.Run("click Ashford OnCastleSelected");
		string hunt = "";
		// Three confirmed hunts spend all three action points.
		for (int count = 0; count < 3; count++)
		{
			hunt = GameHost.Run("click ButtonResource", "click ButtonResource_Hunt", "click ButtonConfirmController");
		}
		Assert.Contains("ActionPointController: Action Point : 0", hunt);
		Assert.False(ashford.CanDoAction());
		int gold = ashford.parameterInfo.gold, food = ashford.parameterInfo.food;

		// Visits every sub-command by opening its main command, named by the part of the enum name
		// before the underscore, and then pressing the sub-command.
		foreach (CastleSubCommandButton.Command command in Enum.GetValues(typeof(CastleSubCommandButton.Command)))
		{
			string name = command.ToString();
			GameHost.Run("click Button" + name.Split('_')[0]);
			string screen = GameHost.Run("click Button" + name);
			// Only the info commands and Delegate run without an action point. Every other command
			// must show the notice, and must do so from the SubCommand state.
			bool free = name.EndsWith("_Info") || command == CastleSubCommandButton.Command.Castle_Delegate;
			Assert.True(free != screen.Contains(NoActionPoint), name);
			if (!free)
			{
				Assert.Equal(ScenePlayFSMState.State.SubCommand, State);
				Assert.DoesNotContain(NoActionPoint, GameHost.Run("click NoticePopupController OnClicked"));
			}
			// Commands leave the scene at different depths, so Escape repeats until castle
			// selection is reached before the next command.
			while (State != ScenePlayFSMState.State.PlayerCastleSelected)
			{
				GameHost.Run("key Escape");
			}
		}
		// Delegate was carried out during the loop, so the castle is no longer player-ruled, while
		// no paid command changed gold or food.
		Assert.False(ashford.RuledByPlayer());
		Assert.Equal(gold, ashford.parameterInfo.gold);
		Assert.Equal(food, ashford.parameterInfo.food);

		// A castle the player does not rule resets to the enemy kingdom's action points, here 2;
		// once player-ruled, it resets to 3.
		GameHost.Game.actionPointOfEnemyKingdom = 2;
		ashford.ResetActionPoint();
		Assert.Equal(2, ashford.actionPoint);
		ashford.SetRuleByPlayer();
		ashford.ResetActionPoint();
		Assert.Equal(3, ashford.actionPoint);
	}

	[Fact]
	public void AConfirmWithNothingChosenIsNotOfferedAndChangesNothing()
	{
		GameHost.NewGame();
		CastleInfo ashford = Castle("Ashford");
		int gold = ashford.parameterInfo.gold, food = ashford.parameterInfo.food, soldiers = ashford.ArmyAmount();
		GameHost.Run("click Ashford OnCastleSelected", "click ButtonResource");
		foreach (string sub in new[] { "ButtonResource_Purchase", "ButtonResource_Sell" })
		{
			// With an amount of 0 the confirm button is hidden. It appears at 1 and disappears
			// again back at 0, and a click on it then finds no active object.
			Assert.DoesNotContain("ButtonConfirmController", GameHost.Run("click " + sub));
			Assert.Contains("ButtonConfirmController: Confirm", GameHost.Run("click CostPanelController OnButton1UpClicked"));
			Assert.DoesNotContain("ButtonConfirmController", GameHost.Run("click CostPanelController OnButton1DownClicked"));
			Assert.StartsWith("no active object named ButtonConfirmController", GameHost.Run("click ButtonConfirmController"));
			GameHost.Run("key Escape");
		}
		GameHost.Run("key Escape", "click ButtonMilitary");
		Assert.DoesNotContain("ButtonConfirmController", GameHost.Run("click ButtonMilitary_Recruit"));
		// Cancelling a recruit amount with Escape also hides confirm.
		GameHost.Run("click RecruitPopupController OnButtonInfantryClicked", "click CostPanelController OnButton2UpClicked");
		Assert.DoesNotContain("ButtonConfirmController", GameHost.Run("key Escape"));
		Assert.StartsWith("no active object named ButtonConfirmController", GameHost.Run("click ButtonConfirmController"));
		GameHost.Run("key Escape");

		// None of the refused confirms changed gold, food, soldiers or action points.
		Assert.Equal(new[] { gold, food, soldiers, 3 }, new[] { ashford.parameterInfo.gold, ashford.parameterInfo.food, ashford.ArmyAmount(), ashford.actionPoint });
	}
}
