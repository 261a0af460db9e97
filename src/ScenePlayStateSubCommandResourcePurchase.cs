/*
 * Runs the buy-food command for one castle without sub-steps. The cost panel picks an amount of
 * food, bounded by what the castle's gold can buy at the current game date. The confirm button
 * shows only while the amount is above zero; confirming spends an action point, calls BuyFood and
 * moves to PlayerCastleSelected. Back, empty-space and castle clicks return to the previous state,
 * and OnStateExit closes every widget the state may have opened.
 */
using UnityEngine;

public class ScenePlayStateSubCommandResourcePurchase : ScenePlayFSMState
{
  private CastleController castleControllerProcessing;

  public override void OnStateEnter(params object[] args)
  {
    base.OnStateEnter(args);

    if (args.Length != 1 || args[0] is CastleController == false)
    {
      Debug.LogError("ScenePlayStateSubCommandResourcePurchase : EnterState need one parameter as CastleController ");
      return;
    }

    castleControllerProcessing = (CastleController)args[0];

    ButtonBackController.Current.Open();

    // The maximum is the food the castle's whole gold buys at the current date, truncated to int.
    int maxAmount = (int)MarketInfo.FoodAmountWithGold(MapController.Current.gameInfo.dateInfo, castleControllerProcessing.castleInfo.parameterInfo.gold);
    CostPanelController.Current.Open("How much food?\nMax Food : " + maxAmount, 0, 0, maxAmount);

    UpdateCommandInfoCard();
  }

  private void UpdateCommandInfoCard()
  {
    // The preview reads the panel's current value, and a zero purchase forces the cost to 0
    // regardless of what GoldAmountWithFood returns for zero.
    int buyAmount = CostPanelController.Current.value;
    int cost = MarketInfo.GoldAmountWithFood(MapController.Current.gameInfo.dateInfo, buyAmount);

    if (buyAmount == 0)
    {
      cost = 0;
    }

    CommandInfoCardController.Current.Open(
      CommandInfoCardController.BackgroundType.Etc, "Merchant",
      CommandInfoCardController.TitleImageType.Merch,
      string.Empty, string.Empty,
      string.Empty, string.Empty,
      "Gold", (castleControllerProcessing.castleInfo.parameterInfo.gold - cost).ToString(),
      "Food", (castleControllerProcessing.castleInfo.parameterInfo.food + buyAmount).ToString());
  }

  /// <summary>
  /// Confirm is closed here too, since it may be open when the state is left.
  /// </summary>
  public override void OnStateExit()
  {
    base.OnStateExit();

    ButtonBackController.Current.Close();
    ButtonConfirmController.Current.Close();
    CostPanelController.Current.Close();
    CommandInfoCardController.Current.Close();
  }

  public override void OnStateEmptySpaceClicked()
  {
    base.OnStateEmptySpaceClicked();
    MoveBackToPreviousSubState();
  }

  public override void OnStateCastleSelected(CastleController castleController)
  {
    base.OnStateCastleSelected(castleController);
    MoveBackToPreviousSubState();
  }

  public override void OnStateBackButtonClicked()
  {
    base.OnStateBackButtonClicked();
    MoveBackToPreviousSubState();
  }

  public override void OnStateCostPanelValueChanged(CostPanelController controller)
  {
    base.OnStateCostPanelValueChanged(controller);
    // Confirm is hidden at zero so that a purchase of nothing cannot be confirmed.
    if (controller.value > 0)
    {
      ButtonConfirmController.Current.Open(); 
    }
    else
    {
      ButtonConfirmController.Current.Close();
    }

    UpdateCommandInfoCard();
  }

  private void MoveBackToPreviousSubState()
  {
    ReturnToPreviousState();
  }

  public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
  {
    base.OnStateButtonConfirmClicked(controller);
    
    // Apply command
    castleControllerProcessing.castleInfo.actionPoint--;
    castleControllerProcessing.castleInfo.BuyFood(CostPanelController.Current.value);
    SetState(State.PlayerCastleSelected, castleControllerProcessing);
  }
}
