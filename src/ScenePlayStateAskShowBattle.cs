/*
 * Asks the player whether a battle they take part in should be shown, then hands the battle to the
 * map or info-card display state. OnStateEnter needs exactly one BattleManager argument, and
 * battles without the player skip the question and go straight to ShowBattleOnMap. While asking,
 * it opens the war info card and a two-button popup and colours castle cursors by side. The popup
 * click closes these and replaces this state with the chosen display state.
 */
using UnityEngine;

public class ScenePlayStateAskShowBattle : ScenePlayFSMState
{
    /// <summary>
    /// Sub-steps run in enum order, and stepping forward or back adds or subtracts one from the
    /// value, so the order of the members matters.
    /// </summary>
    private enum SubState
    {
        None,
        AskShowBattle
    }

    private SubState subState;
    private BattleManager battleManager;

    public ScenePlayStateAskShowBattle() 
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
        if(args.Length != 1 || (args[0] is BattleManager) == false)
        {
            Debug.LogError("ScenePlayStateSubCommandMilitaryFight : EnterState need one parameter BattleManager ");
            return;
        }

        this.battleManager = (BattleManager)args[0];

        // SetState replaces this entry on the stack, so the display state takes its place and
        // popping from it skips this state.
        if(battleManager.HasPlayer() == false)
        {
            SetState(State.ShowBattleOnMap, battleManager);
        }
        else
        {
            // Reset so that MoveForwardNextSubState steps from None to AskShowBattle even when a
            // previous visit left this shared instance at AskShowBattle.
            this.subState = SubState.None;
            MoveForwardNextSubState();
        }

    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }

    private void MoveBackToPreviousSubState()
    {
        switch(this.subState)
        {
            // AskShowBattle is the first step after None, so going back from it closes the prompt
            // and returns to the previous state.
            case SubState.AskShowBattle:
                OnSubStateExit();
                ReturnToPreviousState();
                break;
            default:
                OnSubStateExit();
                OnSubStateEnter(this.subState - 1);
                break;
        }
    }

    private void MoveForwardNextSubState()
    {
        switch (this.subState)
        {
            // AskShowBattle is the last step, so moving forward from it does nothing.
            case SubState.AskShowBattle:
                break;
            default:
                OnSubStateExit();
                OnSubStateEnter(this.subState + 1);
                break;
        }
    }

    private void OnSubStateEnter(SubState newState)
    {
        this.subState = newState;

        switch (this.subState)
        {
            case SubState.AskShowBattle:

                WarInfoCardController.Current.Open(this.battleManager);
                PopupWithTwoButtonsController.Current.Open("Show the battle?", "No", "Yes");

                // The player's side is always marked blue and the opposing side yellow; the
                // defender's main castle gets a second EnableCursor call in the same colour with
                // true.
                if (this.battleManager.GetBattleUnitGroupAttacker().PlayerTeam())
                {
                    CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.battleManager.GetBattleUnitGroupAttacker().CreateCastleInfoList()));
                    CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, false, CastleManager.Current.CreateCastleControllerList(this.battleManager.GetBattleUnitGroupDefender().CreateCastleInfoList()));
                    this.battleManager.GetBattleUnitGroupDefender().castleMain.GetEventListenerAs<CastleController>().EnableCursor(CastleController.CursorColor.Yellow, true);
                }
                else
                {
                    CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, false, CastleManager.Current.CreateCastleControllerList(this.battleManager.GetBattleUnitGroupAttacker().CreateCastleInfoList()));
                    CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.battleManager.GetBattleUnitGroupDefender().CreateCastleInfoList()));
                    this.battleManager.GetBattleUnitGroupDefender().castleMain.GetEventListenerAs<CastleController>().EnableCursor(CastleController.CursorColor.Blue, true);
                }
                break;
            default:
                break;
        }
    }

    private void OnSubStateExit()
    {
        switch (this.subState)
        {
            case SubState.None:
                break;
            case SubState.AskShowBattle:
                WarInfoCardController.Current.Close();
                PopupWithTwoButtonsController.Current.Close();
                CastleManager.Current.DisableCastleCursor();
                break;
            default:
                break;
        }
    }

    public override void OnStateUpdate()
    {
        base.OnStateUpdate();
    }

    public override void OnStatePopupWithTwoButtonsClicked(PopupWithTwoButtonsController controller, PopupWithTwoButtonsController.Button button)
    {
        base.OnStatePopupWithTwoButtonsClicked(controller, button);
        switch (this.subState)
        {
            case SubState.AskShowBattle:
                // The prompt is closed here before SetState, because this state's OnStateExit does
                // not close it.
                OnSubStateExit();
                // The Left button resolves the battle on the map; any other button shows it on the
                // info card.
                if (button == PopupWithTwoButtonsController.Button.Left)
                {
                    SetState(State.ShowBattleOnMap, this.battleManager);
                }
                else
                {
                    SetState(State.ShowBattleOnInfoCard, this.battleManager);
                }
                break;
            default:
                break;
        }
    }
}
