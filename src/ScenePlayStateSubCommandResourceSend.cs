/*
 * Runs the send-resources command, which carries gold and food from one castle to another. A
 * player castle goes through it step by step, while a call that supplies destination and amounts
 * goes straight to the cart animation. The player path walks None, SelectTargetCastle,
 * SelectGoldAmount, SelectFoodAmount and ShowAnimation in enum order, and each step's
 * OnSubStateExit stores the cost panel value it chose. The command is applied only when the cart's
 * map movement finishes: an action point is spent, SendResource moves the chosen gold and food,
 * and the state returns to the previous one. Back and empty-space clicks are ignored during the
 * animation so it cannot be interrupted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStateSubCommandResourceSend : ScenePlayFSMState
{
  /// <summary>
  /// Order matters, because stepping forward and back adds or subtracts one from subState.
  /// </summary>
  private enum SubState
  {
    None,
    SelectTargetCastle,
    SelectGoldAmount,
    SelectFoodAmount,
    ShowAnimation,
  }

  private SubState subState;
  private CastleController castleProcessing;
  private CastleController castleDestination;
  private List<CastleController> candidateCastleList;
  private int goldToSend;
  private int foodToSend;

  public override void OnStateEnter(params object[] args)
  {
    base.OnStateEnter(args);

    // Only the first argument is type-checked; the non-player path below also reads three more
    // arguments by position.
    if (args[0] is CastleController == false)
    {
      Debug.LogError("ScenePlayStateSubCommandResourceSend : EnterState need first parameter as CastleController ");
      return;
    }
    
    // Initial settings
    castleProcessing = (CastleController)args[0];
    
    // A castle not ruled by the player arrives with destination, food and gold in args[1] to
    // args[3], food before gold, and skips straight to the animation.
    if (castleProcessing.castleInfo.RuledByPlayer())
    {
      subState = SubState.None;
      MoveForwardNextSubState();
    }
    else
    {
      castleDestination = (CastleController)args[1];
      foodToSend = (int)args[2];
      goldToSend = (int)args[3];
      subState = SubState.None;
      OnSubStateEnter(SubState.ShowAnimation);
    }
  }

  public override void OnStateExit()
  {
    base.OnStateExit();
  }
  
  public override void OnStateCastleSelected(CastleController castleController)
  {
    base.OnStateCastleSelected(castleController);

    switch (subState)
    {
      case SubState.SelectTargetCastle:
        // Clicking the source castle or any castle outside the candidate list backs out, which
        // from this step leaves the state; a valid candidate becomes the destination and advances
        // to gold selection. Castle clicks in other steps are ignored.
        if (castleController == castleProcessing)
        {
          MoveBackToPreviousSubState();
        }
        else if (!candidateCastleList.Contains(castleController))
        {
          MoveBackToPreviousSubState();
        }
        else
        {
          castleDestination = castleController;
          MoveForwardNextSubState();
        }
        break;
      case SubState.ShowAnimation:
        break;
    }
  }

  public override void OnStateEmptySpaceClicked()
  {
    base.OnStateEmptySpaceClicked();
    if (subState == SubState.ShowAnimation)
    {
      return;
    }
    MoveBackToPreviousSubState();
  }

  public override void OnStateBackButtonClicked()
  {
    base.OnStateBackButtonClicked();
    if (subState == SubState.ShowAnimation)
    {
      return;
    }

    MoveBackToPreviousSubState();
  }

  public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
  {
    base.OnStateButtonConfirmClicked(controller);
    
    MoveForwardNextSubState();
  }
  
  public override void OnStateCostPanelValueChanged(CostPanelController controller)
  {
    base.OnStateCostPanelValueChanged(controller);

    switch (subState)
    {
      case SubState.SelectFoodAmount:
        // In food selection, confirm appears once the food amount is above zero and disappears
        // only when both gold and food are zero, so at least one resource must be sent.
        if (!ButtonConfirmController.Current.Active())
        {
          if (controller.value > 0)
          {
            ButtonConfirmController.Current.Open();
          }
        }
        else
        {
          if (goldToSend == 0 && controller.value == 0)
          {
            ButtonConfirmController.Current.Close();
          }
        }
        break;
    }
  }

  /// <summary>
  /// The cart reaching its destination advances from ShowAnimation, which applies the command.
  /// </summary>
  public override void OnStateMoveUnitOnMapFinished()
  {
    base.OnStateMoveUnitOnMapFinished();
    MoveForwardNextSubState();
  }

  private void MoveBackToPreviousSubState()
  {
    switch (subState)
    {
      case SubState.SelectTargetCastle:
        OnSubStateExit();
        ReturnToPreviousState();
        return;
      // From a later step this re-enters the previous one; for example, food selection returns to
      // gold selection.
      default:
        OnSubStateExit();
        OnSubStateEnter(subState - 1);
        return;
    }
  }

  private void MoveForwardNextSubState()
  {
    switch (subState)
    {
      case SubState.ShowAnimation:
        OnSubStateExit();
        // Apply command
        castleProcessing.castleInfo.actionPoint--;
        // Argument order here is gold then food, unlike the order they arrive in args.
        castleProcessing.castleInfo.SendResource(castleDestination.castleInfo, goldToSend, foodToSend);
        ReturnToPreviousState();
        break;
      default:
        OnSubStateExit();
        OnSubStateEnter(subState + 1);
        break;
    }
  }
  
  private void OnSubStateEnter(SubState newState)
  {
    subState = newState;

    switch (subState)
    {
      case SubState.SelectTargetCastle:
        // Candidates are the other castles under the same lord that MapPathFinder can reach from
        // this castle; a null path excludes a castle.
        List<CastleController> candidateList = CastleManager.Current.CreateCastleControllerListWithLord(castleProcessing.castleInfo.heroLordIdentifier);
        candidateCastleList = new List<CastleController>();
        candidateList.Remove(castleProcessing);
        foreach (CastleController controller in candidateList)
        {
          List<CastleInfo> path = MapPathFinder.Current.FindPath(castleProcessing.castleInfo, controller.castleInfo, true);
          if (path != null)
          {
            candidateCastleList.Add(controller);
          }
        }

        // The yellow cursor is shown only when at least one candidate exists; with none, any
        // castle click backs out.
        if (candidateCastleList.Count > 0)
        {
          CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, candidateCastleList);
        }
        
        castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
        MessageBarController.Current.Open("Select castle");
        CastleInfoCardController.Current.Open(castleProcessing);
        ButtonBackController.Current.Open();
        break;
      case SubState.SelectGoldAmount:
        castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
        castleDestination.EnableCursor(CastleController.CursorColor.Yellow, true);
        CastleInfoCardController.Current.Open(castleDestination);
        // Gold ranges from zero to all of the castle's gold. Confirm is open from the start, so
        // sending no gold is allowed, and goldToSend is reset to 0 because the food step checks
        // it.
        CostPanelController.Current.Open("How much gold?\nMax Gold : " + castleProcessing.castleInfo.parameterInfo.gold, 0, 0, castleProcessing.castleInfo.parameterInfo.gold);
        ButtonConfirmController.Current.Open();
        ButtonBackController.Current.Open();
        goldToSend = 0;
        break;
      case SubState.SelectFoodAmount:

        castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
        castleDestination.EnableCursor(CastleController.CursorColor.Yellow, true);
        CastleInfoCardController.Current.Open(castleDestination);
        CostPanelController.Current.Open("How much food?\nMax Food : " + castleProcessing.castleInfo.parameterInfo.food, 0, 0, castleProcessing.castleInfo.parameterInfo.food);
        // Confirm starts open only if gold is being sent; otherwise OnStateCostPanelValueChanged
        // opens it once food rises above zero.
        if (goldToSend > 0)
        {
          ButtonConfirmController.Current.Open();
        }
        ButtonBackController.Current.Open();
        break;
      case SubState.ShowAnimation:
        // Move unit animation
        castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
        castleDestination.EnableCursor(CastleController.CursorColor.Yellow, true);
        // Creates the cart, whose arrival is reported through OnStateMoveUnitOnMapFinished.
        MoveUnitOnMapManager.Current.Create(castleProcessing, castleDestination, MoveUnitOnMapController.Type.Cart);
        break;
    }
  }
  
  private void OnSubStateExit()
  {
    switch (subState)
    {
      case SubState.None:
        break;
      case SubState.SelectTargetCastle:
        MessageBarController.Current.Close();
        CastleInfoCardController.Current.Close();
        CastleManager.Current.DisableCastleCursor();
        ButtonBackController.Current.Close();
        break;
      case SubState.SelectGoldAmount:
        // The chosen amount is read whenever the step is left, forwards or backwards; entering
        // gold selection again then resets it to 0.
        goldToSend = CostPanelController.Current.value;
        CastleManager.Current.DisableCastleCursor();
        CastleInfoCardController.Current.Close();
        CostPanelController.Current.Close();
        ButtonConfirmController.Current.Close();
        ButtonBackController.Current.Close();
        break;
      case SubState.SelectFoodAmount:
        foodToSend = CostPanelController.Current.value;
        CastleManager.Current.DisableCastleCursor();
        CastleInfoCardController.Current.Close();
        CostPanelController.Current.Close();
        ButtonConfirmController.Current.Close();
        ButtonBackController.Current.Close();
        break;
      case SubState.ShowAnimation:
        CastleManager.Current.DisableCastleCursor();
        break;
    }
  }
}
