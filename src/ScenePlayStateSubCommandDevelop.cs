/*
 * Runs one castle development command as a two-step dialog: the player picks how much gold to
 * spend, then optionally a commanding hero, and the castle is changed only on the second confirm.
 * Entering with a castle and a Type clears earlier choices and steps from None into SelectCost.
 * Confirm moves the sub-state forward by one, while back, empty-space and castle taps move it back
 * by one. Each sub-state opens its buttons and panels on entry and closes them in OnSubStateExit.
 * Every change of cost or commander recomputes a preview of the resulting value on the develop
 * info card. Type decides which cost cap, preview formula, hero highlight and castle action apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class ScenePlayStateSubCommandDevelop : ScenePlayFSMState
{
    /// <summary>
    /// Order matters: the forward and back moves add or subtract 1, so None, SelectCost and
    /// SelectCommander must stay in this sequence.
    /// </summary>
    enum SubState
    {
        None,
        SelectCost,
        SelectCommander,
    }

    /// <summary>
    /// Chooses the castle action applied on the final confirm, the ceiling for the cost panel, the
    /// preview formula and the hero ability highlighted in the commander list.
    /// </summary>
    public enum Type
    {
        MilitaryTraining,
        MilitaryBuildCastleWall,
        BuildFarm,
        BuildMarket,
        HoldFestival,
    };

    private SubState subState;

    private CastleController castleProcessing;

    private Type type;

    /// <summary>
    /// Army list built from the castle's armies and trained for the MilitaryTraining preview; reset
    /// to null on each entry.
    /// </summary>
    private List<ArmyInfo> newArmyInfoList;

    private int newValueAfterBuild;

    /// <summary>
    /// Selected commander, where 0 means none; reset on entering SelectCommander and when the
    /// selected slot is tapped again.
    /// </summary>
    private int heroCommanderIdentifier;

    /// <summary>
    /// Gold chosen on the cost panel; it follows the panel after each change and is passed to both
    /// the preview and the final castle action.
    /// </summary>
    private int cost;

    // ==================================
    // Func / Proc
    // ==================================
    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);

        // Both arguments are type-checked; with a wrong count or type the error is logged and no
        // sub-state is opened.
        if (args.Length != 2 || (args[0] is CastleController) == false || (args[1] is Type) == false)
        {
            Debug.LogError("ScenePlayStateSubCommandResourceSend : EnterState need 2 parameter as CastleController, ScenePlayStateSubCommandDevelop.Type ");
            return;
        }

        this.castleProcessing = (CastleController)args[0];
        this.type = (Type)args[1];
        // Clear choices left from an earlier run so the preview starts with zero cost and no
        // commander.
        this.newArmyInfoList = null;
        this.heroCommanderIdentifier = 0;
        this.cost = 0;

        // Set first state
        this.subState = SubState.None;
        // From None the forward step runs the empty None exit and then enters SelectCost.
        this.MoveForwardNextSubState();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }

    // ==================================
    // Events
    // ==================================

    public override void OnStateCastleSelected(CastleController castleController)
    {
        // Any castle tap, including one on the castle being developed, steps one sub-state back,
        // exactly like an empty-space tap.
        base.OnStateCastleSelected(castleController);

        // Move back to previous state when player touched empty space or other castle
        this.MoveBackToPreviousSubState();
    }

    public override void OnStateEmptySpaceClicked()
    {
        base.OnStateEmptySpaceClicked();

        // Move back to previous state when player touched empty space or other castle
        this.MoveBackToPreviousSubState();
    }

    public override void OnStateBackButtonClicked()
    {
        base.OnStateBackButtonClicked();

        // Move back to previous state when player touched back button
        this.MoveBackToPreviousSubState();
    }

    public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
    {
        // Each confirm advances one sub-state; the confirm made in SelectCommander commits the
        // command.
        base.OnStateButtonConfirmClicked(controller);

        // Confirm change
        this.MoveForwardNextSubState();
    }
    
    // ==================================
    // SubState Func / Proc
    // ==================================

    private void MoveBackToPreviousSubState()
    {
        // From SelectCost a step back leaves this command for the previous FSM state; from
        // SelectCommander it closes the hero list and reopens SelectCost with its ceiling
        // recomputed.
        switch (this.subState)
        {
            case SubState.SelectCost:
            {
                this.OnSubStateExit();

                this.ReturnToPreviousState();
            }
            break;
            default:
            {
                this.OnSubStateExit();

                this.OnSubStateEnter(this.subState - 1);
            }
            break;
        }
    }

    private void MoveForwardNextSubState()
    {
        switch (this.subState)
        {
            case SubState.SelectCommander:
            {
                // The UI is closed before the castle changes, so no card or list stays open when
                // control returns to the previous state.
                this.OnSubStateExit();

                // Change value of castle
                switch (this.type)
                {
                    case Type.MilitaryTraining:
                    {
                        // Decrease CP of castle
                        this.castleProcessing.castleInfo.actionPoint--;

                        // Change value
                        this.castleProcessing.castleInfo.Train(this.cost, this.heroCommanderIdentifier);
                    }
                    break;
                    case Type.MilitaryBuildCastleWall:
                    {
                        // Decrease CP of castle
                        this.castleProcessing.castleInfo.actionPoint--;

                        // Change value
                        this.castleProcessing.castleInfo.BuildCastleWall(this.cost, this.heroCommanderIdentifier);
                    }
                    break;
                    case Type.BuildFarm:
                    {
                        // Decrease CP of castle
                        this.castleProcessing.castleInfo.actionPoint--;

                        // Change value
                        this.castleProcessing.castleInfo.BuildFarm(this.cost, this.heroCommanderIdentifier);
                    }
                    break;
                    case Type.BuildMarket:
                    {
                        // Decrease CP of castle
                        this.castleProcessing.castleInfo.actionPoint--;

                        // Change value
                        this.castleProcessing.castleInfo.BuildMarket(this.cost, this.heroCommanderIdentifier);
                    }
                    break;
                    case Type.HoldFestival:
                    {
                        // Decrease CP of castle
                        this.castleProcessing.castleInfo.actionPoint--;

                        // Change value
                        this.castleProcessing.castleInfo.HoldFestival(this.cost, this.heroCommanderIdentifier);
                    }
                    break;
                }

                // The command is complete, so control goes back to the previous FSM state instead
                // of another sub-state.
                this.ReturnToPreviousState();
            }
            break;
            default:
            {
                this.OnSubStateExit();

                // None leads to SelectCost, and SelectCost leads to SelectCommander.
                this.OnSubStateEnter(this.subState + 1);
            }
            break;
        }
    }



    /// <summary>
    /// Computes what the chosen cost and commander would produce and shows it on the develop info
    /// card without changing the castle. For MilitaryTraining the preview is the power of the
    /// trained army list. For wall, farm, market and festival it is the current parameter plus the
    /// amount the matching CastleInfo formula gives.
    /// </summary>
    private void UpdateCommandInfoCard()
    {
        // value holds the current castle parameter only as the base for newValue; for
        // MilitaryTraining it stays 0 because that preview comes from army power.
        int value = 0;
        int newValue = 0;
        switch (this.type)
        {
            case Type.MilitaryTraining:
            {
                // Get before value
                this.newArmyInfoList = ArmyInfo.CreateNewArmyInfoList(this.castleProcessing.castleInfo.armyInfoList);
                ArmyInfo.Train(this.newArmyInfoList, this.cost, this.heroCommanderIdentifier);
                newValue = (int)ArmyInfo.Power(this.newArmyInfoList, false);
            }
            break;
            // Castle wall gets no upper cap in this preview, unlike farm, market and loyalty.
            case Type.MilitaryBuildCastleWall:
            {
                // Get before value
                value = this.castleProcessing.castleInfo.parameterInfo.castleWall;

                // Get after value
                newValue = value + CastleInfo.BuildCastleWallAmount(this.cost, this.heroCommanderIdentifier);
            }
            break;
            // For the farm the card shows Harvest's result for the capped level, called with
            // false, rather than the level itself.
            case Type.BuildFarm:
            {
                // Get before value
                value = this.castleProcessing.castleInfo.parameterInfo.farm;

                // Get after value
                newValue = value + CastleInfo.BuildFarmAmount(this.cost, this.heroCommanderIdentifier);
                // Buildable value is CastleInfo.BuildValueMax()
                if (newValue > CastleInfo.BuildValueMax())
                {
                    // Example: farm 80 plus an amount of 40 gives 120; if BuildValueMax() returned
                    // 100 the level is cut to 100 before Harvest uses it.
                    newValue = CastleInfo.BuildValueMax();
                }
                // Base on new value calculate expect farm's value
                newValue = this.castleProcessing.castleInfo.Harvest(newValue, false);
            }
            break;
            // As with the farm, the market preview is Tax's result for the capped level, not the
            // level itself.
            case Type.BuildMarket:
            {
                // Get before value
                value = this.castleProcessing.castleInfo.parameterInfo.market;

                // Get after value
                newValue = value + CastleInfo.BuildMarketAmount(this.cost, this.heroCommanderIdentifier);
                // Buildable value is CastleInfo.BuildValueMax()
                if (newValue > CastleInfo.BuildValueMax())
                {
                    // Market shares the farm's cap from BuildValueMax().
                    newValue = CastleInfo.BuildValueMax();
                }
                // Base on new value calculate expect market's value
                newValue = this.castleProcessing.castleInfo.Tax(newValue, false);
            }
            break;
            case Type.HoldFestival:
            {
                // Get before value
                value = this.castleProcessing.castleInfo.parameterInfo.loyalty;

                // Get after value
                newValue = value + CastleInfo.HoldFestivalAmount(this.cost, this.heroCommanderIdentifier);
                // Example: loyalty 60 plus a festival amount of 50 gives 110, which drops to the
                // maximum if LoyaltyMax() is 100.
                if (newValue > CastleInfo.LoyaltyMax())
                {
                    newValue = CastleInfo.LoyaltyMax();
                }
            }
            break;
        }

        // Sub-state exits close the card, so the first preview after entering a sub-state opens
        // it. Later cost or commander changes within that sub-state only refresh its commander,
        // cost and value.
        if (DevelopInfoCardController.Current.Active() == false)
        {
            // Show info
            DevelopInfoCardController.Current.Open(this.castleProcessing, this.type, this.cost, newValue);
        }
        else
        {
            // Update info
            DevelopInfoCardController.Current.UpdateVariableContents(this.heroCommanderIdentifier, this.cost, newValue);
        }
    }

    // ==================================
    // SubState Func / Proc
    // ==================================

    private void OnSubStateEnter(SubState newState)
    {
        // Assigned first so the switch below, and the next OnSubStateExit, act on the new
        // sub-state.
        this.subState = newState;

        switch (this.subState)
        {
            case SubState.SelectCost:
            {
                // Show Back Button
                ButtonBackController.Current.Open();

                // Show Confirm Button
                ButtonConfirmController.Current.Open();

                // Get max cost, limited by castle's gold
                int max = 0;
                // Each Type has its own cost ceiling, which is then lowered to the castle's gold.
                switch (this.type) 
                {
                    case Type.MilitaryTraining:
                    {
                        max = ArmyInfo.TrainCostMax();
                    }
                    break;
                    case Type.MilitaryBuildCastleWall:
                    {
                        max = CastleInfo.BuildCastleWallMaxCost();
                    }
                    break;
                    case Type.BuildFarm:
                    {
                        max = CastleInfo.BuildFarmMaxCost();
                    }
                    break;
                    case Type.BuildMarket:
                    {
                        max = CastleInfo.BuildMarketMaxCost();
                    }
                    break;
                    case Type.HoldFestival:
                    {
                        max = CastleInfo.HoldFestivalMaxCost();
                    }
                    break;
                }
                // Example: a ceiling of 500 with 320 gold gives a panel range of 0 to 320; with
                // 800 gold it stays 500.
                if (max >= this.castleProcessing.castleInfo.parameterInfo.gold)
                {
                    max = this.castleProcessing.castleInfo.parameterInfo.gold;
                }

                // Show Cost Panel
                CostPanelController.Current.Open("Select expense" + "\n" + "Max Gold : " + max.ToString(), 0, 0, max);

                // Show PreviewInfo
                UpdateCommandInfoCard();
            }
            break;
            case SubState.SelectCommander:
            {
                // Show Back Button
                ButtonBackController.Current.Open();

                // Show Confirm Button
                ButtonConfirmController.Current.Open();

                // Set highlight type
                ScriptDefinition.THEKING_HERO_ABILITY_TYPE highlighType;
                // The highlighted ability matches the command: WAR for training, CHARM for the
                // festival and INT for wall, farm and market.
                if (this.type == Type.MilitaryTraining)
                {
                    highlighType = ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR;
                }
                else if (this.type == Type.HoldFestival)
                {
                    highlighType = ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM;
                }
                else 
                {
                    highlighType = ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT;
                }

                // Show Hero List
                List<HeroInfo> heroInfoList = this.castleProcessing.castleInfo.CreateHeroInfoListWithAction(true);
                // Only heroes from CreateHeroInfoListWithAction(true) are offered, and all start
                // unselected, so no commander is chosen until a slot is tapped.
                CommonScrollListController.Current.Open("Select Commander");
                foreach (HeroInfo heroInfo in heroInfoList)
                {
                    CommonScrollListController.Current.AddHero(heroInfo.identifier)
                        .SetHighlight(highlighType);
                }
                CommonScrollListController.Current.SetAllSlotSelected(false);

                // Set Commander as None
                this.heroCommanderIdentifier = 0;

                // Show PreviewInfo               
                this.UpdateCommandInfoCard();
            }
            break;
        }
    }

    /// <summary>
    /// Closes what the current sub-state's entry opened; None opened nothing. It must run before
    /// subState changes, because it switches on the old value.
    /// </summary>
    private void OnSubStateExit()
    {
        switch (this.subState)
        {
            case SubState.None:
            {
            }
            break;
            case SubState.SelectCost:
            {
                // Back Button
                ButtonBackController.Current.Close();

                // Confirm Button
                ButtonConfirmController.Current.Close();

                // Cost Panel
                CostPanelController.Current.Close();

                // Develop info card
                DevelopInfoCardController.Current.Close();
            }
            break;
            case SubState.SelectCommander:
            {
                // Back Button
                ButtonBackController.Current.Close();

                // Confirm Button
                ButtonConfirmController.Current.Close();

                // Develop info card
                DevelopInfoCardController.Current.Close();

                // Common scroll list
                CommonScrollListController.Current.Close();
            }
            break;
        }
    }




    // ==================================
    // Events(Need CastleController.castleInfo didn't update yet)
    // ==================================
    public override void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
    {
        // Tapping an unselected slot makes it the only selected one and stores its hero; tapping
        // the selected slot clears the choice back to 0. Either way the preview is recalculated
        // with the new commander.
        base.OnStateCommonScrollListHeroSlotSelected(controller, slot);

        // Toggle slot
        if (!slot.selected)
        {
            // Unselect previous slot 
            controller.SetAllSlotSelected(false);

            // Select new slot 
            slot.SetSelected(true);

            // Save command hero's identifier
            this.heroCommanderIdentifier = slot.heroIdentifier;
        }
        else
        {
            // Unselect slot 
            slot.SetSelected(false);

            // Save command hero's identifier
            this.heroCommanderIdentifier = 0;
        }

        // Show PreviewInfo               
        this.UpdateCommandInfoCard();
    }

    public override void OnStateCostPanelValueChanged(CostPanelController controller)
    {
        // Each move of the cost panel stores the new cost and refreshes the preview with it.
        base.OnStateCostPanelValueChanged(controller);

        // Save new cost value
        this.cost = controller.value;

        // Show PreviewInfo               
        this.UpdateCommandInfoCard();
    }
}
