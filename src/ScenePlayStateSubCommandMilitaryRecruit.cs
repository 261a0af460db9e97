/*
 * Runs the recruit command for one castle as a two-step sub-state machine. The player first
 * chooses an army type in the recruit popup, then chooses how many soldiers of that type on the
 * cost panel. recruitArmyList and costArray hold one pending amount and one pending gold cost per
 * army type, indexed by the type's integer value, and they persist while the player moves between
 * the two steps. Back, empty-space and castle clicks step backwards, and leave the whole state
 * from type selection. Confirm steps forward; from amount selection it spends an action point and
 * passes the pending list to RecruitSoldiers. The info card is redrawn after each change to
 * preview soldiers, gold and loyalty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStateSubCommandMilitaryRecruit : ScenePlayFSMState 
{
  /// <summary>
  /// Steps are ordered so that adding or subtracting one from subState moves to the next or
  /// previous step; None is the starting point before the first step is entered.
  /// </summary>
  private enum SubState 
  {
    None,
    SelectArmyType,
    SelectArmyAmount,
  }

  private SubState subState;
  private CastleController castleProcessing;
  private List<ArmyInfo> recruitArmyList;
  private int heroCommanderIdentifier;
  /// <summary>
  /// Pending gold cost per army type, kept in step with the amounts in recruitArmyList by
  /// OnStateCostPanelValueChanged.
  /// </summary>
  private int[] costArray;
  /// <summary>
  /// originalCost and originalAmount are captured for the selected type on entering
  /// SelectArmyAmount, so backing out of that step can undo the panel's changes.
  /// </summary>
  private int originalCost;
  private ArmyInfo.Type typeSelected;
  private int originalAmount;

  public override void OnStateEnter(params object[] args)
  {
    base.OnStateEnter(args);

    if (args.Length != 1 || args[0] is CastleController == false)
    {
      Debug.LogError("ScenePlayStateSubCommandMilitaryRecruit : EnterState need one parameter as CastleController ");
      return;
    }

    // Initial settings
    castleProcessing = (CastleController)args[0];
    // One entry per army type in enum order, so a list index equals (int)type, which every lookup
    // below relies on; each entry starts with training 0.
    recruitArmyList = new List<ArmyInfo>();
    for (int index = 0; index < (int)ArmyInfo.Type.Max; ++index)
    {      
      ArmyInfo info = recruitArmyList.AddEmptyData();
      info.type = (ArmyInfo.Type)index;
      info.training = 0;
    }
    costArray = new int[(int)ArmyInfo.Type.Max];
    subState = SubState.None;

    // subState is None here, so this enters SelectArmyType.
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
  /// From type selection this leaves the recruit state entirely; from amount selection it first
  /// restores the amount and cost saved on entry, then returns to type selection.
  /// </summary>
  private void MoveBackToPreviousSubState()
  {
    switch (subState)
    {
      case SubState.SelectArmyType:
        OnSubStateExit();
        ReturnToPreviousState();
        return;
      case SubState.SelectArmyAmount:
        recruitArmyList[(int)typeSelected].amount = originalAmount;
        costArray[(int)typeSelected] = originalCost;
        OnSubStateExit();
        // SelectArmyAmount minus one is SelectArmyType.
        OnSubStateEnter(subState - 1);
        return;
      default:
        OnSubStateExit();
        OnSubStateEnter(subState - 1);
        return;
    }
  }

  /// <summary>
  /// Confirm in amount selection finishes the command; in any earlier step it only advances to the
  /// next step.
  /// </summary>
  private void MoveForwardNextSubState()
  {
    switch (subState)
    {
      case SubState.SelectArmyAmount:
        OnSubStateExit();
        // Apply command
        castleProcessing.castleInfo.actionPoint--;
        castleProcessing.castleInfo.RecruitSoldiers(recruitArmyList);
        ReturnToPreviousState();
        break;
      default:
        OnSubStateExit();
        OnSubStateEnter(subState + 1);
        break;
    }
  }
  
  /// <summary>
  /// The new step is recorded first, so the switch below and the next OnSubStateExit both act on
  /// it.
  /// </summary>
  private void OnSubStateEnter(SubState newState)
  {
    subState = newState;

    switch (subState)
    {
      case SubState.SelectArmyType:
        ButtonBackController.Current.Open();

        // In type selection, confirm is offered only when some soldiers are already pending.
        if (ArmyInfo.TotalAmount(recruitArmyList) > 0)
        {
          ButtonConfirmController.Current.Open();
        }

        RecruitPopupController.Current.Open(castleProcessing);
        RecruitPopupController.Current.UpdateContent(recruitArmyList);


        UpdateCommandInfoCard();
        break;
      case SubState.SelectArmyAmount:
        // Snapshot that MoveBackToPreviousSubState uses to undo this step.
        originalAmount = recruitArmyList[(int)typeSelected].amount;
        originalCost = costArray[(int)typeSelected];
        ButtonBackController.Current.Open();
        ButtonConfirmController.Current.Open();

        UpdateCommandInfoCard();
        
        // The gold left after the pending costs of every other type bounds how many of this type
        // can be afforded, and the cap below limits that to recruit minus all pending soldiers.
        // For example, gold 100, other types costing 40 and a recruit cost of 20 give 60 / 20 = 3;
        // with recruit 10 and 8 pending, the maximum drops to 2.
        int totalCost = TotalCostWithout(typeSelected);
        int goldAvailable = castleProcessing.castleInfo.parameterInfo.gold - totalCost;

        int maxAmount = (int)(goldAvailable / ArmyInfo.RecruitCost(typeSelected));
        if (maxAmount > castleProcessing.castleInfo.parameterInfo.recruit - TotalAmount())
        {
          maxAmount = castleProcessing.castleInfo.parameterInfo.recruit - TotalAmount();
        }

        // The panel starts at the type's current pending amount and ranges from zero to maxAmount.
        CostPanelController.Current.Open("Select soldiers\nMax : " + maxAmount, recruitArmyList[(int)typeSelected].amount, 0, maxAmount);
        break;
    }
  }

  /// <summary>
  /// Closes the widgets opened for the step being left; None has nothing open.
  /// </summary>
  private void OnSubStateExit()
  {
    switch (subState)
    {
      case SubState.None:
        break;
      case SubState.SelectArmyType:
        ButtonBackController.Current.Close();
        ButtonConfirmController.Current.Close();
        RecruitPopupController.Current.Close();

        CommandInfoCardController.Current.Close();
        break;
      case SubState.SelectArmyAmount:
        ButtonBackController.Current.Close();
        ButtonConfirmController.Current.Close();
        RecruitPopupController.Current.Close();
        CostPanelController.Current.Close();
        CommandInfoCardController.Current.Close();
        break;
    }
  }

  /// <summary>
  /// Sum of pending gold over all types.
  /// </summary>
  private int TotalCost()
  {
    int total = 0;
    foreach(int cost in costArray)
    {
      total += cost;
    }

    return total;
  }

  /// <summary>
  /// Same sum but skipping one type, so a type's own pending cost does not count against its own
  /// budget.
  /// </summary>
  private int TotalCostWithout(ArmyInfo.Type armyTypeToExclude)
  {
    int total = 0;
    for(int index =0; index < (int)ArmyInfo.Type.Max; ++index)
    {
      if (index == (int)armyTypeToExclude)
      {
        continue;
      }
      total += costArray[index];
    }

    return total;
  }
  
  private int TotalAmount()
  {
    return ArmyInfo.TotalAmount(recruitArmyList);
  }

  /// <summary>
  /// Previews the castle after the pending recruit. Loyalty drops by RecruitLoyaltyPenalty, clamped
  /// at zero, only when at least one soldier is pending. Soldiers show the current army plus
  /// pending over recruit minus pending, and gold shows gold minus all pending costs.
  /// </summary>
  private void UpdateCommandInfoCard()
  {
    int loyaltyAfterRecruit = castleProcessing.castleInfo.parameterInfo.loyalty;
    if (TotalAmount() > 0)
    {
      loyaltyAfterRecruit = castleProcessing.castleInfo.parameterInfo.loyalty - ArmyInfo.RecruitLoyaltyPenalty();
      if (loyaltyAfterRecruit < 0)
      {
        loyaltyAfterRecruit = 0;
      }
    }

    CommandInfoCardController.Current.Open(
      CommandInfoCardController.BackgroundType.Etc,
      "Recruit Army",
      CommandInfoCardController.TitleImageType.Military,
      "Soldiers : ", string.Empty,
      string.Empty, 
      (castleProcessing.castleInfo.ArmyAmount() + TotalAmount()).ToString() + " / " + (castleProcessing.castleInfo.parameterInfo.recruit - TotalAmount()).ToString(),
      "Gold : ",
      (castleProcessing.castleInfo.parameterInfo.gold - TotalCost()).ToString(),
      "Loyalty", loyaltyAfterRecruit.ToString());
  }

  public override void OnStateCostPanelValueChanged(CostPanelController controller)
  {
    base.OnStateCostPanelValueChanged(controller);
    recruitArmyList[(int)typeSelected].amount = controller.value;
    // Cost is the amount times the per-unit recruit cost, cast to int; for example, 3 soldiers at
    // 20 each store 60.
    costArray[(int)typeSelected] = (int)(controller.value * ArmyInfo.RecruitCost(typeSelected));
    UpdateCommandInfoCard();
  }

  /// <summary>
  /// Picking a type in the popup jumps straight to amount selection instead of going through
  /// MoveForwardNextSubState, so it never applies the command.
  /// </summary>
  public override void OnStateRecruitPopupSelected(ArmyInfo.Type type)
  {
    base.OnStateRecruitPopupSelected(type);
    
    // typeSelected must be set before entering SelectArmyAmount, which reads it for the snapshot
    // and the maximum.
    typeSelected = type; 
    OnSubStateExit();
    OnSubStateEnter(ScenePlayStateSubCommandMilitaryRecruit.SubState.SelectArmyAmount);
  }
}
