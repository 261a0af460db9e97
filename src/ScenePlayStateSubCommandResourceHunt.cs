/*
 * Runs the hunt command for one castle. The player picks at most one hero from a scroll list, and
 * confirm spends an action point and calls Hunt with that hero's identifier. The sub-state machine
 * has a single step, SelectCommander, entered from None when the state starts; back, empty-space
 * and castle clicks leave the state from that step. heroCommanderIdentifier holds the current
 * pick, with 0 meaning none, and every change of pick refreshes the info card's food preview.
 * After the command the scene moves to PlayerCastleSelected for the same castle rather than
 * returning to the previous state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStateSubCommandResourceHunt : ScenePlayFSMState
{
  private enum SubState
  {
    None,
    SelectCommander,
  }

  private SubState subState;
  private CastleController castleProcessing;
  private int heroCommanderIdentifier;

  public override void OnStateEnter(params object[] args)
  {
    base.OnStateEnter(args);

    if (args.Length != 1 || args[0] is CastleController == false)
    {
      Debug.LogError("ScenePlayStateSubCommandResourceSend : EnterState need one parameter as CastleController ");
      return;
    }

    // Initial settings
    castleProcessing = (CastleController)args[0];
    subState = SubState.None;

    MoveForwardNextSubState();
  }

  public override void OnStateExit()
  {
    base.OnStateExit();
  }
  
  public override void OnStateCastleSelected(CastleController castleController)
  {
    base.OnStateCastleSelected(castleController);

    MoveBackToPreviousSubState();
  }

  public override void OnStateEmptySpaceClicked()
  {
    base.OnStateEmptySpaceClicked();

    MoveBackToPreviousSubState();
  }

  public override void OnStateBackButtonClicked()
  {
    base.OnStateBackButtonClicked();

    MoveBackToPreviousSubState();
  }

  public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
  {
    base.OnStateButtonConfirmClicked(controller);

    MoveForwardNextSubState();
  }

  /// <summary>
  /// From SelectCommander this leaves the state, since there is no earlier step to go back to.
  /// </summary>
  private void MoveBackToPreviousSubState()
  {
    switch (subState)
    {
      case SubState.SelectCommander:
        OnSubStateExit();
        ReturnToPreviousState();
        return;
      default:
        OnSubStateExit();
        OnSubStateEnter(subState - 1);
        return;
    }
  }

  /// <summary>
  /// Confirm in SelectCommander applies the hunt with whichever identifier is held, which is 0 if
  /// no slot is selected.
  /// </summary>
  private void MoveForwardNextSubState()
  {
    switch (subState)
    {
      case SubState.SelectCommander:
        OnSubStateExit();
        // Apply command
        castleProcessing.castleInfo.actionPoint--;
        castleProcessing.castleInfo.Hunt(heroCommanderIdentifier);

        SetState(State.PlayerCastleSelected, castleProcessing);
        break;
      default:
        OnSubStateExit();
        OnSubStateEnter(subState + 1);
        break;
    }
  }

  /// <summary>
  /// Shows current food, the food the hunt would yield for the held identifier as computed by
  /// FoodAmountWithHunt, and their sum.
  /// </summary>
  private void UpdateCommandInfoCard()
  {
    int foodWithHunt = castleProcessing.castleInfo.FoodAmountWithHunt(heroCommanderIdentifier);

    CommandInfoCardController.Current.Open(
      CommandInfoCardController.BackgroundType.Cost, "Hunt",
      CommandInfoCardController.TitleImageType.Merch,
      string.Empty, string.Empty,
      "Food", castleProcessing.castleInfo.parameterInfo.food.ToString(),
      "Hunt", foodWithHunt.ToString(),
      "Total", (castleProcessing.castleInfo.parameterInfo.food + foodWithHunt).ToString());
  }

  private void OnSubStateEnter(SubState newState)
  {
    subState = newState;

    switch (subState)
    {
      case SubState.SelectCommander:
        ButtonBackController.Current.Open();
        ButtonConfirmController.Current.Open();

        // The heroes offered come from CreateHeroInfoListWithAction(true); the list opens with no
        // slot selected and the pick reset to 0, so the card starts from that state.
        List<HeroInfo> heroList = castleProcessing.castleInfo.CreateHeroInfoListWithAction(true);

        CommonScrollListController.Current.Open("Select Hero");
        foreach (HeroInfo hero in heroList)
        {
          CommonScrollListController.Current.AddHero(hero.identifier);
        }
        CommonScrollListController.Current.SetAllSlotSelected(false);

        heroCommanderIdentifier = 0;
        UpdateCommandInfoCard();
        break;
    }
  }

  private void OnSubStateExit()
  {
    switch (subState)
    {
      case SubState.None:
        break;
      case SubState.SelectCommander:
        ButtonBackController.Current.Close();
        ButtonConfirmController.Current.Close();
        CommandInfoCardController.Current.Close();
        CommonScrollListController.Current.Close();
        break;
    }
  }

  /// <summary>
  /// Keeps the selection single: choosing an unselected slot clears all others and selects it,
  /// while choosing the selected slot deselects it and resets the pick to 0.
  /// </summary>
  public override void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
  {
    base.OnStateCommonScrollListHeroSlotSelected(controller, slot);

    if (!slot.selected)
    {
      controller.SetAllSlotSelected(false);
      slot.SetSelected(true);
      heroCommanderIdentifier = slot.heroIdentifier;
    }
    else
    {
      slot.SetSelected(false);
      heroCommanderIdentifier = 0;
    }
    UpdateCommandInfoCard();
  }
}
