/*
 * Checks the commands whose unit crosses the map, by clicking through them with GameHost and then
 * asserting the castles, lords and heroes after the unit arrives. Castle and Lord fetch model
 * objects by identifier, and Command selects a castle and clicks its main and sub-command buttons,
 * which are named Button plus the main name and Button plus the main and sub names joined by an
 * underscore. Travel is called once a command is confirmed: it checks that the unit is on the map
 * away from both castles, waits, and checks that the unit is gone. Some tests bypass the UI and
 * set lords, friendship or alliances directly on the model before clicking. The asserted values
 * show castle 1 as Ashford, 2 as Briarwood, 3 as Coldwater, 6 as Fenwick and 7 as Glenholm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The commands whose unit travels on the map: send, move army, move hero, scout, gift, alliance.
public class TravelCommandTests
{
	static CastleInfo Castle(int identifier)
	{
		return GameHost.Game.castleInfoDictionary[identifier];
	}

	static LordInfo Lord(int identifier)
	{
		return GameHost.Game.GetLordInfo(identifier);
	}

	static string Command(string castle, string main, string sub)
	{
		return GameHost.Run("click " + castle + " OnCastleSelected", "click Button" + main, "click Button" + main + "_" + sub);
	}

	// The unit is on the map between the two castles; it arrives within the wait and the screen after is returned.
	static string Travel(string unit, string from, string to, int seconds = 3)
	{
		// The unit's object name is built as unit, from castle and to castle, e.g. "Cart from
		// Ashford to Briarwood".
		string name = unit + " from " + from + " to " + to;
		// The images listing marks map units with the ": Unit" suffix.
		Assert.Contains(name + ": Unit", GameHost.Run("images"));
		Vector3 position = Engine.FindActive(name).transform.localPosition;
		foreach (string castle in new string[] { from, to })
		{
			Vector3 end = Engine.FindActive(castle).transform.localPosition;
			// The Manhattan distance in x and y must exceed 10 from each end, so a unit still
			// sitting at its start or already at its target fails: a unit at (0, 0) and a castle
			// at (6, 5) gives 11 and passes.
			Assert.True(Math.Abs(position.x - end.x) + Math.Abs(position.y - end.y) > 10f, name + " is at " + castle);
		}
		// Three seconds covers the routes used here; the Eastmere trip passes 6.
		string screen = GameHost.Run("wait " + seconds);
		// The unit object is removed on arrival, so a null lookup shows that the trip is finished.
		Assert.Null(Engine.FindActive(name));
		return screen;
	}

	[Fact]
	public void SendCarriesGoldAndFoodToAnotherCastleOfTheKingdom()
	{
		GameHost.NewGame();
		Assert.Contains("MessageBarController: Select castle", Command("Ashford", "Resource", "Send"));
		// Each OnButton3Up click raises the amount by 100 and each OnButton4Up click by 1000, as
		// the numbers show: gold 2930 becomes 2830, and food 4996 becomes 3996.
		string screen = GameHost.Run("click Briarwood OnCastleSelected", "click CostPanelController OnButton3UpClicked");
		Assert.Contains("CostPanelController: How much gold? | Max Gold : 2930", screen);
		screen = GameHost.Run("click ButtonConfirmController", "click CostPanelController OnButton4UpClicked");
		Assert.Contains("CostPanelController: How much food? | Max Food : 4996", screen);
		GameHost.Run("click ButtonConfirmController");

		screen = Travel("Cart", "Ashford", "Briarwood");
		// One command costs one action point: Ashford's points drop from 3 to 2.
		Assert.Contains("ActionPointController: Action Point : 2", screen);
		Assert.Contains("CastleInfoCardController/TextGold: 2830", screen);
		Assert.Contains("CastleInfoCardController/TextFood: 3996", screen);
		// After the cart arrives, Briarwood's totals include the 100 gold and 1000 food sent.
		Assert.Equal(1408, Castle(2).parameterInfo.gold);
		Assert.Equal(3730, Castle(2).parameterInfo.food);
	}

	[Fact]
	public void MoveMarchesTheChosenSoldiersToAnotherCastleOfTheKingdom()
	{
		GameHost.NewGame();
		Command("Ashford", "Military", "Move");
		string screen = GameHost.Run("click Briarwood OnCastleSelected", "click CostPanelController OnButton3UpClicked");
		Assert.Contains("CostPanelController: How many soldiers? | Max Gladiator : 900", screen);
		Assert.Contains("WarInfoCardController/Slot1/TextSoldiers: 2600", screen);
		// Across the cost panels, 400 soldiers leave: the soldiers shown drop from 2600 to 2200,
		// and Ashford keeps 800 infantry.
		GameHost.Run("click ButtonConfirmController", "click ButtonConfirmController", "click CostPanelController OnButton3UpClicked", "click ButtonConfirmController");

		screen = Travel("Army", "Ashford", "Briarwood");
		Assert.Contains("CastleInfoCardController/TextSoldiers: 2200", screen);
		Assert.Equal(800, Castle(1).GetArmyInfo(ArmyInfo.Type.Infantry).amount);
		Assert.Equal(2700, Castle(2).ArmyAmount());
		Assert.Equal(2, Castle(1).actionPoint);
	}

	[Fact]
	public void HeroMoveTakesTheChosenHeroesToAnotherCastleOfTheKingdom()
	{
		GameHost.NewGame();
		Command("Ashford", "Hero", "Move");
		string screen = GameHost.Run("click Briarwood OnCastleSelected");
		// The hero in scroll slot 1 is Elena, who is hero 5 in the asserts below.
		Assert.Contains("CommonScrollListController/Content/ScrollSlot1/Name: Elena", screen);
		GameHost.Run("click ScrollSlot1", "click ButtonConfirmController");

		screen = Travel("Hero", "Ashford", "Briarwood");
		Assert.Contains("MessageBarController: Select your castle to command", screen);
		Assert.Contains(5, Castle(2).heroInfoDictionary.Keys);
		Assert.DoesNotContain(5, Castle(1).heroInfoDictionary.Keys);
		Assert.Equal(2, Castle(1).actionPoint);
		// Briarwood's card now counts the arrived hero among its 3 heroes.
		Assert.Contains("CastleInfoCardController/TextHeroes: 3", GameHost.Run("click Briarwood OnCastleSelected"));
	}

	[Fact]
	public void TheCastleARulerLeavesIsRuledByAHeroLeftOrByNone()
	{
		GameHost.NewGame();
		// MoveHeroTo moves the heroes at once, with no unit on the map. Moving heroes 1 and 5
		// makes hero 6, who stays, the ruler of Ashford, while hero 1 rules Briarwood.
		Castle(1).MoveHeroTo(Castle(2), new List<int> { 1, 5 });
		Assert.Equal(6, Castle(1).heroRulerIdentifier);
		Assert.Equal(1, Castle(2).heroRulerIdentifier);

		// With its last hero gone, Ashford's ruler becomes HeroIdentifierNone.
		Castle(1).MoveHeroTo(Castle(2), 6);
		Assert.Equal(HeroInfo.HeroIdentifierNone(), Castle(1).heroRulerIdentifier);
	}

	[Fact]
	public void ScoutSendsAHorsemanAndAFreeHeroOfferedEnoughGoldJoins()
	{
		GameHost.NewGame();
		Command("Ashford", "Hero", "Scout");
		string screen = GameHost.Run("click Briarwood OnCastleSelected");
		// Scouting picks a free hero at the target castle first (Quentin in slot 0), then a
		// messenger, then the gold offer.
		Assert.Contains("CommonScrollListController/Content/ScrollSlot0/Name: Quentin", screen);
		screen = GameHost.Run("click ScrollSlot0", "click ButtonConfirmController");
		Assert.Contains("CommonScrollListController/Title: Select messenger", screen);
		screen = GameHost.Run("click ScrollSlot0", "click ButtonConfirmController");
		Assert.Contains("CostPanelController: How much do you like to pay? | Max Gold : 2930", screen);
		// One OnButton4Up click offers 1000 gold, so Ashford's gold falls from 2930 to 1930 once
		// the offer is accepted.
		GameHost.Run("click CostPanelController OnButton4UpClicked", "click ButtonConfirmController");

		screen = Travel("Horseman", "Ashford", "Briarwood");
		Assert.Contains("EventPopupController/Background/Text: I will do my best!", screen);
		// Free hero 17 joins Ashford and is removed from the free hero dictionary before the popup
		// is dismissed.
		Assert.Contains(17, Castle(1).heroInfoDictionary.Keys);
		Assert.False(GameHost.Game.freeHeroInfoDictionary.ContainsKey(17));
		Assert.Equal(1930, Castle(1).parameterInfo.gold);
		screen = GameHost.Run("click EventPopupController OnClicked");
		Assert.Contains("CastleInfoCardController/TextHeroes: 4", screen);
		// After the popup the sub-command menu is back, with Scout still offered.
		Assert.Contains("CastleSubCommandController/ButtonHero_Scout: Scout", screen);
	}

	[Fact]
	public void GiftGoesToTheCapitalOfTheChosenLordAndRaisesFriendshipOnBothSides()
	{
		GameHost.NewGame();
		Assert.Contains("MessageBarController: Select kingdom", Command("Ashford", "Diplomacy", "Gift"));
		// Dunmore is clicked to choose the kingdom, but the horseman travels to Coldwater, the
		// castle the gift is delivered to.
		string screen = GameHost.Run("click Dunmore OnCastleSelected", "click ScrollSlot0");
		Assert.Contains("OtherLordInfoCardController/TextFriendship: 0", screen);
		screen = GameHost.Run("click ButtonConfirmController", "click CostPanelController OnButton3UpClicked");
		// The gold panel's maximum here is 100, and one OnButton3Up click reaches it.
		Assert.Contains("CostPanelController: How much gold? | Max Gold : 100", screen);
		GameHost.Run("click ButtonConfirmController");

		screen = Travel("Horseman", "Ashford", "Coldwater");
		// Only the presence of the popup is checked, not its wording.
		Assert.Contains("EventPopupController/Background/Text: ", screen);
		screen = GameHost.Run("click EventPopupController OnClicked");
		Assert.Contains("CastleInfoCardController/TextGold: 2830", screen);
		// 10 + 100 gold / 5 + 5 x Aldric's charm 85 / 100
		Assert.Equal(34, Lord(1).Friendship(2));
		// The gift raises friendship equally in both directions.
		Assert.Equal(34, Lord(2).Friendship(1));
	}

	[Fact]
	public void AllyIsAcceptedOnBothLordsAndCancelAllyEndsIt()
	{
		GameHost.NewGame();
		// With friendship 68, the messenger's bonus of 30 x 85 / 100 = 25.5 gives 93.5, above the
		// 90 that the ally test below misses with 89.5.
		Lord(1).GetPoliticsInfo(2).friendship = 68;
		Command("Ashford", "Diplomacy", "Ally");
		string screen = GameHost.Run("click Coldwater OnCastleSelected", "click ScrollSlot0");
		Assert.Contains("OtherLordInfoCardController/TextAlliance: None", screen);
		GameHost.Run("click ButtonConfirmController");
		screen = Travel("Horseman", "Ashford", "Coldwater");
		Assert.Contains("EventPopupController/Background/Text: ", screen);
		Assert.True(Lord(1).IsAlliance(2) && Lord(2).IsAlliance(1));
		// Both lords are allied, and the remaining alliance starts at AllianceMonth().
		Assert.Equal(PoliticsInfo.AllianceMonth(), Lord(2).GetPoliticsInfo(1).remainingAlliance);
		Assert.Equal(38, Lord(1).Friendship(2));
		GameHost.Run("click EventPopupController OnClicked", "key Escape", "key Escape");

		// Briarwood, another castle of the same kingdom, can cancel the alliance that was made
		// from Ashford.
		Command("Briarwood", "Diplomacy", "CancelAlly");
		screen = GameHost.Run("click Dunmore OnCastleSelected");
		Assert.Contains("MessageBarController: Cancel alliance with this kingdom?", screen);
		// The alliance card shows 18 months remaining.
		Assert.Contains("OtherLordInfoCardController/TextAlliance: 18 months", screen);
		GameHost.Run("click ButtonConfirmController");
		screen = Travel("Horseman", "Briarwood", "Coldwater");
		// Once cancelled, neither lord is allied, lord 2's friendship for lord 1 falls to 0, and
		// Briarwood has spent one action point.
		Assert.Contains("EventPopupController/Background/Text: You'll", screen);
		Assert.False(Lord(1).IsAlliance(2) || Lord(2).IsAlliance(1));
		Assert.Equal(0, Lord(2).Friendship(1));
		Assert.Equal(2, Castle(2).actionPoint);
	}

	[Fact]
	public void SendReachesOnlyCastlesJoinedThroughTheKingdomAndTheCartFollowsThatPath()
	{
		GameHost.NewGame();
		// Setting heroLordIdentifier hands Fenwick and Glenholm to the player without going
		// through ChangeLord.
		Castle(6).heroLordIdentifier = 1;
		Castle(7).heroLordIdentifier = 1;
		Command("Ashford", "Resource", "Send");
		// Glenholm belongs to the player but is refused as a send target, so the state stays
		// SubCommand.
		string screen = GameHost.Run("click Glenholm OnCastleSelected");
		Assert.Contains("CastleSubCommandController/ButtonResource_Send: Send", screen);
		Assert.Equal(ScenePlayFSMState.State.SubCommand, ScenePlayManager.ActiveScene.currentState);

		int fenwickGold = Castle(6).parameterInfo.gold;
		// The two confirms accept 100 gold and then the food panel left at its starting amount.
		GameHost.Run("click ButtonResource_Send", "click Fenwick OnCastleSelected", "click CostPanelController OnButton3UpClicked", "click ButtonConfirmController", "click ButtonConfirmController");
		// on its way to Briarwood, straight below Ashford, not straight to Fenwick
		Vector3 cart = Engine.FindActive("Cart from Ashford to Fenwick").transform.localPosition;
		// The cart heads first to Briarwood, whose x it shares, instead of moving straight toward
		// Fenwick.
		Assert.Equal(Engine.FindActive("Briarwood").transform.localPosition.x, cart.x);
		Travel("Cart", "Ashford", "Fenwick");
		// Fenwick gains exactly 100 gold and Ashford loses the same 100.
		Assert.Equal(fenwickGold + 100, Castle(6).parameterInfo.gold);
		Assert.Equal(2830, Castle(1).parameterInfo.gold);
	}

	[Fact]
	public void TargetsThatCannotBeChosenAreRefusedAndBackStepsOut()
	{
		GameHost.NewGame();
		// ChangeLord gives Fenwick to the player while leaving it unlinked to Ashford.
		Castle(6).ChangeLord(1);
		Command("Ashford", "Military", "Move");
		// A refused target leaves the sub-command menu showing the same button, so Move is offered
		// again after Coldwater is clicked.
		Assert.Contains("CastleSubCommandController/ButtonMilitary_Move: Move", GameHost.Run("click Coldwater OnCastleSelected"));
		// Fenwick is the player's but not linked to Ashford
		Assert.Contains("CastleSubCommandController/ButtonMilitary_Move: Move", GameHost.Run("click ButtonMilitary_Move", "click Fenwick OnCastleSelected"));
		GameHost.Run("key Escape", "click ButtonDiplomacy", "click ButtonDiplomacy_Gift");
		// Briarwood, the player's own castle, is refused as a gift target; Dunmore is refused for
		// Cancel Ally, and Coldwater is refused for Scout.
		Assert.Contains("CastleSubCommandController/ButtonDiplomacy_Gift: Gift", GameHost.Run("click Briarwood OnCastleSelected"));
		GameHost.Run("click ButtonDiplomacy_CancelAlly");
		Assert.Contains("CastleSubCommandController/ButtonDiplomacy_CancelAlly: Cancel Ally", GameHost.Run("click Dunmore OnCastleSelected"));
		GameHost.Run("key Escape", "click ButtonHero", "click ButtonHero_Scout");
		Assert.Contains("CastleSubCommandController/ButtonHero_Scout: Scout", GameHost.Run("click Coldwater OnCastleSelected"));

		GameHost.Run("click ButtonHero_Move", "click Briarwood OnCastleSelected");
		// Back, pressed after a target is chosen, returns to castle selection, and Escape then
		// returns to the sub-command menu.
		Assert.Contains("MessageBarController: Select castle", GameHost.Run("click ButtonBackController"));
		Assert.Contains("CastleSubCommandController/ButtonHero_Move: Move", GameHost.Run("key Escape"));
		// Backing out spends no action point and sends no unit from Ashford.
		Assert.Equal(3, Castle(1).actionPoint);
		Assert.DoesNotContain(" from Ashford", GameHost.Run("images"));
	}

	[Fact]
	public void AFreeHeroOfferedNoGoldWithoutAMessengerRefuses()
	{
		GameHost.NewGame();
		Command("Ashford", "Hero", "Scout");
		// The three confirms accept Quentin, pass the messenger list with no messenger chosen, and
		// offer the gold panel's starting amount.
		GameHost.Run("click Briarwood OnCastleSelected", "click ScrollSlot0", "click ButtonConfirmController", "click ButtonConfirmController", "click ButtonConfirmController");
		string screen = Travel("Horseman", "Ashford", "Briarwood");
		// The refusal leaves hero 17 free and Ashford's gold unchanged, but the action point is
		// still spent.
		Assert.Contains("EventPopupController/Background/Text: I don't think you need me.", screen);
		Assert.True(GameHost.Game.freeHeroInfoDictionary.ContainsKey(17));
		Assert.Equal(3, Castle(1).heroInfoDictionary.Count);
		Assert.Equal(2, Castle(1).actionPoint);
		Assert.Equal(2930, Castle(1).parameterInfo.gold);
	}

	[Fact]
	public void AllyNeedsFriendshipAndTheMessengersCharmToReachNinety()
	{
		GameHost.NewGame();
		// 64 + 30 x Aldric's charm 85 / 100 = 89.5
		Lord(1).GetPoliticsInfo(2).friendship = 64;
		Command("Ashford", "Diplomacy", "Ally");
		GameHost.Run("click Dunmore OnCastleSelected", "click ScrollSlot0", "click ButtonConfirmController");
		string screen = Travel("Horseman", "Ashford", "Coldwater");
		// Any one of several refusal texts is accepted.
		Assert.Matches("EventPopupController/Background/Text: (I don't|It's too|Our future|Show me)", screen);
		Assert.False(Lord(1).IsAlliance(2) || Lord(2).IsAlliance(1));
		// A refused alliance leaves the friendship at the 64 it was set to.
		Assert.Equal(64, Lord(1).Friendship(2));
	}

	[Fact]
	public void AComputerLordsRefusedAllianceEndsItsCommand()
	{
		GameHost.NewGame();
		// as ScenePlayStateCastleAI pushes it: Coldwater asks Glenholm's lord, who has no friendship for it
		ScenePlayManager.ActiveScene.PushState(ScenePlayFSMState.State.SubCommandDiplimacyAlly, Castle(3).GetEventListenerAs<CastleController>(), Castle(7).GetEventListenerAs<CastleController>(), HeroInfo.HeroIdentifierNone());
		// Pushing the state launches the horseman at once, exactly as a clicked command does.
		Assert.Contains("Horseman from Coldwater to Glenholm: Unit", GameHost.Run("images"));
		GameHost.Run("wait 3");
		Assert.False(Lord(2).IsAlliance(4));
		// After the refusal, play returns to Standby and Coldwater has spent one action point.
		Assert.Equal(ScenePlayFSMState.State.Standby, ScenePlayManager.ActiveScene.currentState);
		Assert.Equal(2, Castle(3).actionPoint);
	}

	[Fact]
	public void FriendshipStopsAtTheMaximumAndCancellingAnAllianceCostsItWithEveryLord()
	{
		GameHost.NewGame();
		// The gift's 30 would take lord 1 from 80 to 110 and lord 3 from 90 to 120, and both stop
		// at 100.
		Lord(1).GetPoliticsInfo(3).friendship = 80;
		Lord(3).GetPoliticsInfo(1).friendship = 90;
		// Ally sets up the alliance with lord 2 directly, so the cancel below has an alliance to
		// end.
		Castle(1).Ally(2);
		Command("Ashford", "Diplomacy", "Gift");
		GameHost.Run("click Eastmere OnCastleSelected", "click ButtonConfirmController", "click CostPanelController OnButton3UpClicked", "click ButtonConfirmController");
		// Eastmere is farther away, so the wait is 6 seconds.
		Travel("Horseman", "Ashford", "Eastmere", 6);
		GameHost.Run("click EventPopupController OnClicked");
		// 10 + 100 / 5 without a messenger
		Assert.Equal(100, Lord(3).Friendship(1));
		Assert.Equal(100, Lord(1).Friendship(3));

		// The Cancel Ally button is clicked from the sub-command menu left open after the popup.
		GameHost.Run("click ButtonDiplomacy_CancelAlly", "click Coldwater OnCastleSelected", "click ButtonConfirmController");
		Travel("Horseman", "Ashford", "Coldwater");
		// Cancelling the alliance with lord 2 halves the friendship between lords 1 and 3, from
		// 100 to 50, while lord 4's friendship stays at 0.
		Assert.Equal(50, Lord(1).Friendship(3));
		Assert.Equal(50, Lord(3).Friendship(1));
		Assert.Equal(0, Lord(4).Friendship(1));
	}
}
