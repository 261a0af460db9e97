/*
 * Plays one AI-controlled castle's turn, one action per frame. OnStateEnter needs exactly one
 * CastleController and shows a message bar. Each OnStateUpdate asks the castle info for its next
 * action command and either applies it at once, spending one action point, or pushes a sub-command
 * or battle state that carries it out. Processing ends when action points reach zero or the castle
 * has no command; that zeroes the points and returns to the previous state.
 */
using UnityEngine;

public class ScenePlayStateCastleAI : ScenePlayFSMState
{
    /// <summary>
    /// Castle whose turn is being played. It is set on each entry, because the state object is
    /// shared across castles.
    /// </summary>
    private CastleController castleProcessing;

    public ScenePlayStateCastleAI()
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);

        if(args.Length != 1 || (args[0] is CastleController) == false)
        {
            Debug.LogError("ScenePlayStateCastleAI : EnterState need 1 parameter as CastleController ");
            return;
        }
        this.castleProcessing = (CastleController)args[0];
        // A pushed sub-state exits this state and closes the bar. When control comes back,
        // OnStateEnter runs again and reopens it, and it needs a CastleController argument again
        // or it logs an error.
        MessageBarController.Current.Open("AI ... Castle( " + this.castleProcessing.name + " )");
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
        MessageBarController.Current.Close();
    }

    /// <summary>
    /// Update runs only while this state is current, so a pushed sub-state pauses this loop until
    /// control returns.
    /// </summary>
    public override void OnStateUpdate()
    {
        base.OnStateUpdate();
        PrepareNextCommand();
    }

    private void PrepareNextCommand()
    {
        // Checked first so that a castle with no points left ends its turn without asking the AI
        // for another command.
        if (this.castleProcessing.castleInfo.actionPoint == 0)
        {
            EndOfProcess();
            return;
        }

        CastleInfo.AI_ActionCommand actionCommand = this.castleProcessing.castleInfo.AI_GetActionCommand();
        if(actionCommand == null)
        {
            EndOfProcess();
            return;
        }

        // Parameters are unboxed with (int) casts, which throw InvalidCastException unless each
        // value was boxed as exactly that type. Their count and meaning per command come from
        // AI_GetActionCommand.
        switch(actionCommand.command)
        {
            // Immediate commands decrement actionPoint here before acting. E.g. 3 points allow
            // three such commands over three frames, and the check above ends the turn on the
            // fourth frame.
            case CastleSubCommandButton.Command.Castle_BuildMarket:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.BuildMarket((int)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Castle_BuildFarm:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.BuildFarm((int)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Castle_HoldFestival:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.HoldFestival((int)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            // Commands that push a state do not decrement actionPoint here. The target castle's
            // controller is looked up from its CastleInfo and passed after this castle.
            case CastleSubCommandButton.Command.Diplomacy_Gift:
                PushState(State.SubCommandDiplimacyGift, this.castleProcessing, ((CastleInfo)actionCommand.parameters[0]).GetEventListenerAs<CastleController>(), actionCommand.parameters[1], actionCommand.parameters[2]);
                break;
            case CastleSubCommandButton.Command.Diplomacy_Ally:
                PushState(State.SubCommandDiplimacyAlly, this.castleProcessing, ((CastleInfo)actionCommand.parameters[0]).GetEventListenerAs<CastleController>(), actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Diplomacy_CancelAlly:
                PushState(State.SubCommandDiplimacyCancelAlly, this.castleProcessing);
                break;
            case CastleSubCommandButton.Command.Military_Recruit:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.RecruitSoldiers((ArmyInfo.Type)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Military_Train:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.Train((int)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Military_BuildCastleWall:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.BuildCastleWall((int)actionCommand.parameters[0], (int)actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Resource_Send:
                PushState(State.SubCommandResourceSend, this.castleProcessing, ((CastleInfo)actionCommand.parameters[0]).GetEventListenerAs<CastleController>(), actionCommand.parameters[1], actionCommand.parameters[2]);
                break;
            case CastleSubCommandButton.Command.Military_Move:
                PushState(State.SubCommandMilitaryMove, this.castleProcessing, ((CastleInfo)actionCommand.parameters[0]).GetEventListenerAs<CastleController>(), actionCommand.parameters[1]);
                break;
            case CastleSubCommandButton.Command.Resource_Sell:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.SellFood((int)actionCommand.parameters[0]);
                break;
            case CastleSubCommandButton.Command.Resource_Hunt:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.Hunt((int)actionCommand.parameters[0]);
                break;
            case CastleSubCommandButton.Command.Resource_Purchase:
                this.castleProcessing.castleInfo.actionPoint--;
                this.castleProcessing.castleInfo.BuyFood((int)actionCommand.parameters[0]);
                break;
            case CastleSubCommandButton.Command.Hero_Scout:
                PushState(State.SubCommandHeroScout, this.castleProcessing, actionCommand.parameters[0], actionCommand.parameters[1], actionCommand.parameters[2]);
                break;
            case CastleSubCommandButton.Command.Hero_Move:
                PushState(State.SubCommandHeroMove, this.castleProcessing, actionCommand.parameters[0], actionCommand.parameters[1]);
                break;
            // The battle is initialized with this castle first and the target second.
            // PrepareForBattle then receives two arguments, the manager and a null, not a null
            // array.
            case CastleSubCommandButton.Command.Military_Fight:
                var battleManager = new BattleManager();
                battleManager.InitializeBattle(this.castleProcessing.castleInfo, (CastleInfo)actionCommand.parameters[0]);
                PushState(State.PrepareForBattle, battleManager, null);
                break;
            // An unlisted command does nothing and spends no point, so the AI is asked again on
            // the next frame.
            default:
                break;
        }
    }
    
    private void EndOfProcess()
    {
        // Zeroed so the castle counts as done even when the AI stopped early with points left.
        this.castleProcessing.castleInfo.actionPoint = 0;
        ReturnToPreviousState();
    }
}
