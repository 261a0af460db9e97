/*
 * Builds the battle units for both sides, one castle at a time. Each entry with no castle walks
 * the attacker and defender groups to find the next castle that must contribute: the main castle
 * first, then a reinforcement. When a player could reinforce, the choice goes to RequestReinforce.
 * AI castles add a unit at once; player-ruled castles get a prepare card whose sub steps for army
 * amount, commander and food are driven by confirm and back. Adding a unit moves to
 * ShowBattleUnitMoveOnMap, which comes back here with no castle, until every group is finished and
 * AskShowBattle follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStatePrepareForBattle : ScenePlayFSMState {

	private SubState subState;
	/// <summary>
	/// The numeric order matters: the default back and forward paths step by one, so
	/// BattlePrepareSelectArmyAmount plus one is BattlePrepareSelectCommander and minus one is
	/// BattlePrepare.
	/// </summary>
	private enum SubState {
		None, 
		BattlePrepare, 
		BattlePrepareSelectArmyAmount,
		BattlePrepareSelectCommander,
		BattlePrepareSelectFood,
	}

	/// <summary>
	/// The castle whose unit is being prepared; null on entry means the next castle still has to be
	/// found.
	/// </summary>
	private CastleController castleProcessing;

	private int food;
	private ArmyInfo.Type armyTypeSelected;
	/// <summary>
	/// The commander picked in the scroll list, written to the slot only on confirm; 0 after a
	/// deselect.
	/// </summary>
	private int commanderIdentifierSelected;

	private BattleManager battleManager;

	/// <summary>
	/// Looping prepare music started by the first BattlePrepare of an entry; reset on every entry
	/// and stopped when the attacker backs out.
	/// </summary>
	private XSoundController prepareSoundController;


	public ScenePlayStatePrepareForBattle() {
	
	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		// A null argument fails the is CastleController test, so the explicit null check is what
		// allows the no-castle form.
		if (args.Length != 2 || !(args[0] is BattleManager) || !(args[1] is CastleController || args[1] == null)) {
			Debug.LogError("ScenePlayStateSubCommandMilitaryFight : EnterState need three parameter as BattleManager, CastleController ");
			return;
		} 

		this.battleManager = (BattleManager)args[0];
		this.castleProcessing = (CastleController)args[1]; // can be null

		this.prepareSoundController = null;

		this.subState = SubState.None;

		// Camera input stays off for the whole state and is turned back on in OnStateExit.
		MapCamera.Current.ProcessPlayerInput(false);
		this.MoveForwardNextSubState();

	}

	public override void OnStateExit() {
		base.OnStateExit();

		MapCamera.Current.ProcessPlayerInput(true);
	}

	// button event 

	public override void OnStateBackButtonClicked() {
		base.OnStateBackButtonClicked();

		this.MoveBackToPreviousSubState();
	}

	public override void OnStateButtonConfirmClicked(ButtonConfirmController controller) {
		base.OnStateButtonConfirmClicked(controller);

		this.MoveForwardNextSubState();
	}


	private void MoveBackToPreviousSubState() {
		switch (this.subState) {
			case SubState.BattlePrepare: {
				this.OnSubStateExit();

				// When the processing castle is the attacker, backing out stops the music, hands
				// the units built so far back to their castles and resumes the previous state; for
				// any other castle it restarts this state with no castle.
				if (this.battleManager.castleAttacker.identifier == this.castleProcessing.castleInfo.identifier) {
					if (this.prepareSoundController != null) {
						this.prepareSoundController.Stop();
					}
					this.battleManager.ReturnDataToCastle(this.battleManager.CreateBattleUnitList());
					this.ReturnToPreviousState();
				} else {
					this.SetState(State.PrepareForBattle, this.battleManager, null);
				}

				break;
			}
			// Food minus one would be the commander step, so food goes straight back to
			// BattlePrepare.
			case SubState.BattlePrepareSelectFood: {
				this.OnSubStateExit();
				this.OnSubStateEnter(SubState.BattlePrepare);

				break;
			}
			default: {
				this.OnSubStateExit();
				// From BattlePrepareSelectArmyAmount this lands on BattlePrepare, and from
				// BattlePrepareSelectCommander on BattlePrepareSelectArmyAmount.
				this.OnSubStateEnter(this.subState - 1);
				break;
			}
		}
	}

	private void MoveForwardNextSubState() {
		switch (this.subState) {
			case SubState.None: {
				// initialize all battle unit

				if (this.castleProcessing == null) {
					 
					// The attacker group comes first, then the defender, which decides which
					// castle is found first.
					var bUnitGroupList = new List<BattleUnitGroup>();
					bUnitGroupList.Add(this.battleManager.GetBattleUnitGroupAttacker());
					bUnitGroupList.Add(this.battleManager.GetBattleUnitGroupDefender());

					// defend is AI and didn't has the main castle's ingame unit completely

					if (!this.battleManager.GetBattleUnitGroupDefender().MainCastleInfoReady() && 
					    !this.battleManager.GetBattleUnitGroupDefender().castleMain.RuledByPlayer()) {
						// An AI defender whose main castle unit is missing gets it before anything
						// else, and the state restarts with no castle to search again.
						var bUnit =  this.battleManager.GetBattleUnitGroupDefender().castleMain.AI_PrepareBattleUnit(this.battleManager);
						this.battleManager.Add(bUnit);
						this.SetState(State.PrepareForBattle, this.battleManager, null);
						return;
					}


					// preperation not enough

					foreach(BattleUnitGroup group in bUnitGroupList) {
						// For each group in order: a missing main castle unit makes the main
						// castle next; a possible reinforcement picks a castle, by the player or
						// by AI; otherwise the group is marked finished. At most one castle is
						// chosen per pass.
						if(group.prepareFinished) continue;

						if(!group.MainCastleInfoReady()) {
							this.castleProcessing = group.castleMain.GetEventListenerAs<CastleController>(); 
							break;

						}  else if(group.AddReinforcePossible()){
							// find best castle to initialize

							//player or ally player can be reinforce
							if(group.ReinforceCandidatesContainPlayersCastle() || 
							   (group.castleMain.OwnedByPlayer() && group.ReinforceCandidatesContainPlayersAllianceCastle())) {	
								// Hands the reinforcement choice to RequestReinforce when the
								// player's castle can reinforce, or an ally's castle can reinforce
								// a player-owned main castle; this pass ends here.
								this.SetState(State.RequestReinforce, this.battleManager, group.castleMain.GetEventListenerAs<CastleController>());
								return;

							} else { 
								// AI is making Choice for Reinforce Castle
								this.castleProcessing = group.castleMain.AI_DecideBestReinforce(group.castleReinforceCandidatesList).GetEventListenerAs<CastleController>(); 
							}

							break;

						} else {
							group.prepareFinished = true;
						}

					}

					//	completely preperation
					if(this.battleManager.BattleUnitGroupPrepareFinished()) {

						// Only a battle with every group finished goes on; otherwise a castle must
						// have been chosen above.
						this.SetState(State.AskShowBattle, this.battleManager);
						return;

					} else if(this.castleProcessing == null) {
						Debug.LogError("ScenePlayStatePrepareForBattle : this.castleProcessing can not be null!!!");
						return;

					} 

				}


				if (this.castleProcessing.castleInfo.RuledByPlayer()) {
					// pass need castle to BattlePrepareCard
					BattlePrepareCardController.Current.InitializeContents(this.castleProcessing);
					this.OnSubStateEnter(SubState.BattlePrepare);

				} else {
					// An AI castle builds its unit at once and goes to the map move, whose Replace
					// change brings this state back with no castle for the next pass.
					var bUnit =  this.castleProcessing.castleInfo.AI_PrepareBattleUnit(this.battleManager);
					this.battleManager.Add(bUnit);
					this.SetState(State.ShowBattleUnitMoveOnMap, this.battleManager, CastleManager.CreateList(this.castleProcessing), new StateChangeInfo(StateChangeInfo.StateChangeType.Replace, State.PrepareForBattle, this.battleManager, null));
				}

				break;
			}
			case SubState.BattlePrepare: {
				// Confirming the card builds the player castle's unit from the card's armies and
				// food, then shows it moving on the map just like an AI unit.
				var bUnit = new BattleUnit(this.castleProcessing.castleInfo, BattlePrepareCardController.Current.GetArmyInfoList(true), BattlePrepareCardController.Current.food);
				this.battleManager.Add(bUnit);

				this.OnSubStateExit();

				this.SetState(State.ShowBattleUnitMoveOnMap, this.battleManager, CastleManager.CreateList(this.castleProcessing), new StateChangeInfo(StateChangeInfo.StateChangeType.Replace, State.PrepareForBattle, this.battleManager, null));
				break;
			}
			case SubState.BattlePrepareSelectArmyAmount: {
				this.OnSubStateExit();
				// Confirming the amount leads on to the commander step before anything is written
				// to the card.
				this.OnSubStateEnter(this.subState + 1);

				break;
			}
			case SubState.BattlePrepareSelectCommander: {
				// Writes the amount still held by the cost panel from the amount step, together
				// with the slot's old commander, then overwrites the commander with the selection,
				// so a deselect leaves 0.
				BattlePrepareCardController.Current.UpdateSlotContents(this.armyTypeSelected, 
				                                                       CostPanelController.Current.value, 
				                                                       BattlePrepareCardController.Current.GetArmyInfo(this.armyTypeSelected).commanderIdentifier);

				BattlePrepareCardController.Current.GetArmyInfo(this.armyTypeSelected).commanderIdentifier = this.commanderIdentifierSelected;

				BattlePrepareCardController.Current.UpdateContents();

				this.OnSubStateExit();
				this.OnSubStateEnter(SubState.BattlePrepare);

				break;
			}
			case SubState.BattlePrepareSelectFood: {
				// The food picked on the cost panel is stored on the card before the card reopens.
				BattlePrepareCardController.Current.UpdateFoodContent(CostPanelController.Current.value);

				this.OnSubStateExit();
				this.OnSubStateEnter(SubState.BattlePrepare);

				break;
			}
			default: {
				this.OnSubStateExit();
				this.OnSubStateEnter(this.subState + 1);

				break;
			}
		}
	}
	

	private void OnSubStateEnter(SubState newState) {
		this.subState = newState;
		switch (this.subState) {
			case SubState.BattlePrepare: {
				BattlePrepareCardController.Current.Open();

				// The defender's own castle gets no back button, so it can't back out of
				// preparing.
				if (this.battleManager.castleDefender.identifier != this.castleProcessing.castleInfo.identifier) {
					ButtonBackController.Current.Open();
				}

				// Confirm appears only once the card holds at least one soldier, apart from the
				// defender case below.
				if (BattlePrepareCardController.Current.TotalArmyAmount() > 0) {
					ButtonConfirmController.Current.Open();
				}

				if (this.castleProcessing == this.battleManager.castleDefender.GetEventListenerAs<CastleController>()) { // defender may has no soldier left but still have to fight
					ButtonConfirmController.Current.Open();
				}

				// Music starts once per entry; returning to BattlePrepare from a sub step keeps
				// the same sound playing.
				if (this.prepareSoundController == null) {
					this.prepareSoundController = AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.BattlePrepare, true);
				}

				break;
			}
			case SubState.BattlePrepareSelectArmyAmount: {
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();

				// The slider starts at the slot's current amount and runs from 0 to the castle's
				// stock of that army type.
				CostPanelController.Current.Open("How many soldiers?" + "\nMax value : " + this.castleProcessing.castleInfo.GetArmyInfo(this.armyTypeSelected).amount,
				                                 BattlePrepareCardController.Current.GetArmyInfo(this.armyTypeSelected).amount,
				                                 0, this.castleProcessing.castleInfo.GetArmyInfo(this.armyTypeSelected).amount);

				break;
			}
			case SubState.BattlePrepareSelectCommander: {
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();

				CommonScrollListController.Current.Open("Select commander");

				// Offers the castle's heroes not already commanding a slot, plus this slot's own
				// commander so that it can be kept. Example: heroes 1, 2 and 3, with 2 and 3 on
				// the card and 3 on this slot, give 1 and 3, with 3 preselected.
				var heroIdentifierList = this.castleProcessing.castleInfo.heroInfoDictionary.KeysToList();
				heroIdentifierList.Remove(BattlePrepareCardController.Current.CommanderIdentifierList());

				var slotArmyInfo = BattlePrepareCardController.Current.GetArmyInfo(this.armyTypeSelected);
				// Starting from the slot's commander means that confirming without a change keeps
				// it.
				this.commanderIdentifierSelected = slotArmyInfo.commanderIdentifier;

				if (slotArmyInfo.HasCommander()) {
					heroIdentifierList.Add(slotArmyInfo.commanderIdentifier);
				}

				foreach (int heroIdentifier in heroIdentifierList) {
					var slot = CommonScrollListController.Current.AddHero(heroIdentifier);
					
					if (heroIdentifier == slotArmyInfo.commanderIdentifier) {
						slot.SetSelected(true);					
					} else {
						slot.SetSelected(false);
					}
				}

				break;
			}
			case SubState.BattlePrepareSelectFood: {
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();
				
				// The slider starts at the smaller of the food needed and the castle's food, and
				// ranges up to all of the castle's food. Example: a need of 50 with 30 in store
				// starts at 30; a need of 20 with 30 starts at 20.
				var foodNeeded = BattleManager.FoodNeededForBattle(BattlePrepareCardController.Current.TotalArmyAmount());
				var foodMax = this.castleProcessing.castleInfo.parameterInfo.food;
				var maxFoodSlider = foodMax;

				if (maxFoodSlider > foodNeeded) {
					maxFoodSlider = foodNeeded;
				}

				CostPanelController.Current.Open("How much food?" + "\nNeed for battle : " +  foodNeeded +  "\nMax food : " + this.castleProcessing.castleInfo.parameterInfo.food, 
				                                 maxFoodSlider, 
				                                 0, foodMax);  

				break;
			}
		}
	}

	/// <summary>
	/// Closes exactly what the matching OnSubStateEnter case opened; None has nothing open.
	/// </summary>
	private void OnSubStateExit() {
		switch (this.subState) {
			case SubState.None: {
				break;
			}
			case SubState.BattlePrepare: {
				BattlePrepareCardController.Current.Close();
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();

				break;
			}
			case SubState.BattlePrepareSelectArmyAmount: {
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				CostPanelController.Current.Close();

				break;
			}
			case SubState.BattlePrepareSelectCommander: {
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				CommonScrollListController.Current.Close();

				break;
			}
			case SubState.BattlePrepareSelectFood: {
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				CostPanelController.Current.Close();

				break;
			}
		}
	}

	public override void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot) {
		base.OnStateCommonScrollListHeroSlotSelected(controller, slot);

		// Selecting a slot clears the others, so at most one commander is chosen; tapping the
		// chosen slot again deselects it and stores 0.
		if (slot.selected == false) {
			controller.SetAllSlotSelected(false);
			slot.SetSelected(true);
			this.commanderIdentifierSelected = slot.heroIdentifier;

		} else {
			slot.SetSelected(false);
			this.commanderIdentifierSelected = 0;

		}
	}

	public override void OnStateBattlePrepareCardControllerSlotSelected(BattlePrepareCardController controller, 
	                                                                   ArmyInfo slotArmyInfo) {
			
		base.OnStateBattlePrepareCardControllerSlotSelected(controller, slotArmyInfo);

		// The army type is kept even when the castle has none, but only a type the castle holds
		// opens the amount step.
		this.armyTypeSelected = slotArmyInfo.type;

		// do we have such a Army
		if (this.castleProcessing.castleInfo.GetArmyInfo(slotArmyInfo.type).amount > 0) {
			this.OnSubStateExit();
			this.OnSubStateEnter(SubState.BattlePrepareSelectArmyAmount);
		}
	}
	public override void OnStateBattlePrepareCardControllerFoodButtonSelected(BattlePrepareCardController controller) {
		base.OnStateBattlePrepareCardControllerFoodButtonSelected(controller);

		// Food can be edited straight from the card; confirm or back returns to BattlePrepare.
		this.OnSubStateExit();
		this.OnSubStateEnter(SubState.BattlePrepareSelectFood);
	}

}
