/*
 * Runs the play scene as a stack-based state machine. One shared ScenePlayFSMState instance per
 * State value is registered at start, and every map, castle-command, button, popup, list and
 * battle event the scene listens to is forwarded to whichever one is current. OnStart works in a
 * fixed order: it prepares the scenario from a new game or a loaded save slot, registers
 * listeners, has the calendar read the prepared date, then pushes Standby as the bottom state.
 * Each transition exits the current state, changes the stack and the tracked current and previous
 * states, and only then enters the new state, so a state may start another transition from inside
 * its own OnStateEnter.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayManager : XScene<ScenePlayManager>,
                                AutoBattleController.EventListener,
                                BattleInfoCardManager.EventListener,
                                BattlePrepareCardController.EventListener,
                                BattleResultController.EventListener,
                                MapController.EventListener,
                                MoveUnitOnMapManager.EventListener,
                                ButtonBackController.EventListener,
                                ButtonConfirmController.EventListener,
                                ButtonOptionController.EventListener,
                                ButtonTurnOverController.EventListener,
                                CastleMainCommandController.EventListener,
                                CastleSubCommandController.EventListener,
                                CommonScrollListController.EventListener,
                                CostPanelController.EventListener,
                                EventPopupController.EventListener,
                                NoticePopupController.EventListener,
                                PopupWithTwoButtonsController.EventListener,
                                RecruitPopupController.EventListener
{
    /// <summary>
    /// Stack entry pairing a state with the arguments it was entered with, so that popping back to
    /// it can replay the same arguments.
    /// </summary>
    private class StateStackNode
    {
        public ScenePlayFSMState.State state;
        public object[] args;

        public StateStackNode(ScenePlayFSMState.State newState, object[] args)
        {
            this.state = newState;
            this.args = args;
        }
    }

    /// <summary>
    /// List-backed stack whose last element is the top; it only records states and arguments and
    /// never calls into the state processors.
    /// </summary>
    private class StateStack
    {
        private List<StateStackNode> stateStackList;

        public StateStack()
        {
            this.stateStackList = new List<StateStackNode>();
        }

        /// <summary>
        /// Replaces the top entry: Pop removes it and Push adds the new one. Pop returns null and
        /// changes nothing on an empty stack, so there Set acts like Push. E.g. [Standby, A] with
        /// Set(B) becomes [Standby, B].
        /// </summary>
        public void Set(ScenePlayFSMState.State newState, params object[] args)
        {
            Pop();
            Push(newState, args);
        }

        public void Push(ScenePlayFSMState.State newState, params object[] args)
        {
            this.stateStackList.Add(new StateStackNode(newState, args));
        }

        /// <summary>
        /// Returns null rather than throwing when the stack is empty.
        /// </summary>
        public StateStackNode Pop()
        {
            if(this.stateStackList.Count == 0)
            {
                return null;
            }

            var node = this.stateStackList.LastItem();
            this.stateStackList.RemoveLastItem();
            return node;
        }

        /// <summary>
        /// Drops every entry above the bottom one and returns the bottom entry without removing it,
        /// e.g. [Standby, A, B] becomes [Standby]. On an empty stack the index access throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public StateStackNode PopToFirstState()
        {
            while(this.stateStackList.Count > 1)
            {
                Pop();
            }

            return this.stateStackList[0];
        }

        public StateStackNode Top()
        {
            return this.stateStackList.LastItem();
        }
    }

    /// <summary>
    /// One processor instance per state, created once; re-entering a state reuses the same object,
    /// so its fields keep values from its previous visit unless OnStateEnter resets them.
    /// </summary>
    private Dictionary<ScenePlayFSMState.State, ScenePlayFSMState> stateDictionary;
    private ScenePlayFSMState currentStateProcessor;
    /// <summary>
    /// State that was current before the latest transition. At the first push it receives
    /// currentState's default enum value, and keeps that until a second transition.
    /// </summary>
    private ScenePlayFSMState.State oldState;
    public bool autoTurnOver;
    private StateStack stateStack;

    public CastleController castleToCommand { get; private set; }
    public ScenePlayFSMState.State currentState { get; private set; }

    /// <summary>
    /// The stack is created here so it exists before OnStart pushes the first state.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        this.stateStack = new StateStack();
    }

    protected override void OnStart()
    {
        base.OnStart();

        // NewGame builds the scenario from scratch; any other prepare type loads the configured
        // save slot and prepares the scenario from that data.
        if(XSingletonMonoObject<GameSettingInfoManager>.Instance.prepareType == GameSettingInfoManager.PrepareType.NewGame)
        {
            MapController.Current.PrepareScenario();
        }
        else
        {
            MapController.Current.PrepareScenario(XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(XSingletonMonoObject<GameSettingInfoManager>.Instance.prepareSavedGameDataSlot).Load());
        }

        InitializeEventHandler();
        // Must come after PrepareScenario, because the date is read from the game info that call
        // prepares.
        CalenderController.Current.UpdateDate(MapController.Current.gameInfo.dateInfo);

        InitializeStateMachine();

        // Pushes the SceneInitializeGame scene through the scene manager once the state machine is
        // ready with Standby current.
        XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneInitializeGame");
    }

    /// <summary>
    /// Registers this scene with every controller whose listener interface it implements, so that
    /// their events reach the handlers below.
    /// </summary>
    private void InitializeEventHandler()
    {
        MapController.Current.SetEventListener(this);
        CastleMainCommandController.CurrentControllerRegisterEventListener(this);
        CastleSubCommandController.CurrentControllerRegisterEventListener(this);
        CostPanelController.Current.RegisterEventListener(this);
        ButtonConfirmController.Current.RegisterEventListener(this);
        ButtonBackController.Current.RegisterEventListener(this);
        ButtonOptionController.Current.RegisterEventListener(this);
        ButtonTurnOverController.Current.RegisterEventListener(this);
        MoveUnitOnMapManager.Current.RegisterEventListener(this);
        PopupWithTwoButtonsController.Current.RegisterEventListener(this);
        CommonScrollListController.Current.RegisterEventHandler(this);
        BattlePrepareCardController.Current.RegisterEventListener(this);
        BattleInfoCardManager.Current.RegisterEventListener(this);
        BattleResultController.Current.RegisterEventListener(this);
        AutoBattleController.Current.RegisterEventListener(this);
        RecruitPopupController.Current.RegisterEventListener(this);
        EventPopupController.Current.RegisterEventListener(this);
        NoticePopupController.Current.RegisterEventListener(this);
    }

    private void InitializeStateMachine()
    {
        // Cleared so that the first PushState finds no processor to exit.
        this.currentStateProcessor = null;
        this.stateDictionary = new Dictionary<ScenePlayFSMState.State, ScenePlayFSMState>();

        // Dictionary.Add throws on a duplicate key, so each State value can be registered only
        // once. A state missing here makes any transition to it throw KeyNotFoundException at the
        // dictionary lookup.
        this.stateDictionary.Add(ScenePlayFSMState.State.Standby, new ScenePlayStateStandby());
        this.stateDictionary.Add(ScenePlayFSMState.State.PlayerCastleSelected, new ScenePlayStatePlayerCastleSelected());
        this.stateDictionary.Add(ScenePlayFSMState.State.OtherCastleSelected, new ScenePlayStateOtherCastleSelected());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommand, new ScenePlayStateSubCommand());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandResourceSend, new ScenePlayStateSubCommandResourceSend());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandResourcePurchase, new ScenePlayStateSubCommandResourcePurchase());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandResourceSell, new ScenePlayStateSubCommandResourceSell());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandResourceHunt, new ScenePlayStateSubCommandResourceHunt());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryFight, new ScenePlayStateSubCommandMilitaryFight());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryMove, new ScenePlayStateSubCommandMilitaryMove());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryTrain, new ScenePlayStateSubCommandMilitaryTrain());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryRecruit, new ScenePlayStateSubCommandMilitaryRecruit());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryBuildCastleWall, new ScenePlayStateSubCommandMilitaryBuildCastleWall());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandMilitaryInfo, new ScenePlayStateSubCommandMilitaryInfo());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandHeroScout, new ScenePlayStateSubCommandHeroScout());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandHeroMove, new ScenePlayStateSubCommandHeroMove());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandHeroInfo, new ScenePlayStateSubCommandHeroInfo());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandDiplimacyGift, new ScenePlayStateSubCommandDiplomacyGift());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandDiplimacyAlly, new ScenePlayStateSubCommandDiplomacyAlly());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandDiplimacyCancelAlly, new ScenePlayStateSubCommandDiplomacyCancelAlly());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandDiplimacyInfo, new ScenePlayStateSubCommandDiplomacyInfo());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandCastleBuildFarm, new ScenePlaySubCommandCastleBuildFarm());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandCastleBuildMarket, new ScenePlaySubCommandCastleBuildMarket());
        this.stateDictionary.Add(ScenePlayFSMState.State.SubCommandCastleHoldFestival, new ScenePlaySubCommandCastleHoldFestival());
        this.stateDictionary.Add(ScenePlayFSMState.State.PrepareForBattle, new ScenePlayStatePrepareForBattle());
        this.stateDictionary.Add(ScenePlayFSMState.State.RequestReinforce, new ScenePlayStateRequestReinforce());
        this.stateDictionary.Add(ScenePlayFSMState.State.AskShowBattle, new ScenePlayStateAskShowBattle());
        this.stateDictionary.Add(ScenePlayFSMState.State.ShowBattleUnitMoveOnMap, new ScenePlayStateShowBattleUnitMoveOnMap());
        this.stateDictionary.Add(ScenePlayFSMState.State.ShowBattleOnMap, new ScenePlayStateShowBattleOnMap());
        this.stateDictionary.Add(ScenePlayFSMState.State.ShowBattleOnInfoCard, new ScenePlayStateShowBattleOnInfoCard());
        this.stateDictionary.Add(ScenePlayFSMState.State.NationAI, new ScenePlayStateNationAI());
        this.stateDictionary.Add(ScenePlayFSMState.State.CastleAI, new ScenePlayStateCastleAI());
        this.stateDictionary.Add(ScenePlayFSMState.State.CastleRandomEvent, new ScenePlayStateCastleRandomEvent());
        this.stateDictionary.Add(ScenePlayFSMState.State.PostProcessOfTurn, new ScenePlayStatePostProcessOfTurn());
        this.stateDictionary.Add(ScenePlayFSMState.State.ShowEnding, new ScenePlayStateShowEnding());
        this.stateDictionary.Add(ScenePlayFSMState.State.MoveCameraToPlayAI, new ScenePlayStateMoveCameraToPlayAI());
        this.stateDictionary.Add(ScenePlayFSMState.State.MoveCameraToPlayPlayer, new ScenePlayStateMoveCameraToPlayPlayer());

        // Standby becomes the bottom of the stack, and ReturnToFirstState comes back to it.
        PushState(ScenePlayFSMState.State.Standby);
    }

    /// <summary>
    /// Every frame the current processor gets one update, then castle icons are flashed whatever
    /// the state.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateUpdate();
        }

        CastleManager.Current.FlashCastleIconEvent();
    }

    /// <summary>
    /// Replaces the current stack entry instead of stacking on it, so a later PopState skips the
    /// replaced state and returns to the one beneath. The old processor is exited before the stack
    /// changes, and the new one is entered last, after currentState and the processor field are
    /// updated. That order lets OnStateEnter start a further transition itself, as
    /// ScenePlayStateAskShowBattle does, without that transition being overwritten afterwards.
    /// </summary>
    public void SetState(ScenePlayFSMState.State newState, params object[] args)
    {
        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateExit();
        }

        this.stateStack.Set(newState, args);
        this.oldState = this.currentState;
        this.currentState = newState;
        this.currentStateProcessor = this.stateDictionary[newState];

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateEnter(args);
        }
    }

    /// <summary>
    /// Keeps the current entry below the new one. The covered state gets OnStateExit now, and later
    /// a fresh OnStateEnter with its stored arguments when it is popped back to, so states must
    /// rebuild their UI in OnStateEnter.
    /// </summary>
    public void PushState(ScenePlayFSMState.State newState, params object[] args)
    {
        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateExit();
        }

        this.stateStack.Push(newState, args);
        this.oldState = this.currentState;
        this.currentState = newState;
        this.currentStateProcessor = this.stateDictionary[newState];

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateEnter(args);
        }
    }

    /// <summary>
    /// Removes the top entry and re-enters the entry below with the arguments it was first pushed
    /// or set with. A call with no arguments binds to this overload rather than the params one,
    /// because C# prefers the non-expanded form.
    /// </summary>
    public void PopState()
    {
        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateExit();
        }

        this.stateStack.Pop();
        var stateStackNode = this.stateStack.Top();
        this.oldState = this.currentState;
        this.currentState = stateStackNode.state;
        this.currentStateProcessor = this.stateDictionary[stateStackNode.state];

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateEnter(stateStackNode.args);
        }
    }

    /// <summary>
    /// Same as PopState() except that the uncovered state is entered with newParameters. The stored
    /// node keeps its original arguments, so a later return to it by the parameterless PopState or
    /// by ReturnToFirstState replays those instead.
    /// </summary>
    public void PopState(params object[] newParameters)
    {
        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateExit();
        }

        this.stateStack.Pop();
        var stateStackNode = this.stateStack.Top();
        this.oldState = this.currentState;
        this.currentState = stateStackNode.state;
        this.currentStateProcessor = this.stateDictionary[stateStackNode.state];

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateEnter(newParameters);
        }
    }

    /// <summary>
    /// Only the current processor gets OnStateExit; the entries removed beneath it were already
    /// exited when they were covered. The bottom entry is re-entered with its original arguments.
    /// </summary>
    public void ReturnToFirstState()
    {
        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateExit();
        }

        var oldestNode = this.stateStack.PopToFirstState();
        this.oldState = this.currentState;
        this.currentState = oldestNode.state;

        this.currentStateProcessor = this.stateDictionary[oldestNode.state];

        if (this.currentStateProcessor != null)
        {
            this.currentStateProcessor.OnStateEnter(oldestNode.args);
        }
    }

    /// <summary>
    /// Lets states see where control came from, e.g. after PushState(A) from Standby, OldState()
    /// returns Standby.
    /// </summary>
    public ScenePlayFSMState.State OldState()
    {
        return this.oldState;
    }

    /// <summary>
    /// Map and command events go straight to the current processor; the scene makes no decision
    /// about them itself.
    /// </summary>
    public void MapController_Event_CastleSelected(MapController mapController, CastleController castleController)
    {
        this.currentStateProcessor.OnStateCastleSelected(castleController);
    }

    public void MapController_Event_EmptySpaceClicked(MapController controller)
    {
        this.currentStateProcessor.OnStateEmptySpaceClicked();
    }

    public void MapController_Event_CameraAnimationFinished(MapController controller)
    {
        this.currentStateProcessor.OnStateCameraAnimationFinished();
    }

    /// <summary>
    /// Game end is not routed through the current state: ShowEnding is pushed on top of whatever
    /// state is current.
    /// </summary>
    public void MapController_Event_GameFinished(MapController controller)
    {
        PushState(ScenePlayFSMState.State.ShowEnding);
    }

    /// <summary>
    /// The random event state is pushed above the current state with the event as its only
    /// argument, so popping it resumes the interrupted state.
    /// </summary>
    public void MapController_Event_RandomEventOccured(GameInfo gameInfo, CastleEventGenerator.CastleEvent castleEvent)
    {
        PushState(ScenePlayFSMState.State.CastleRandomEvent, castleEvent);
    }

    /// <summary>
    /// The platform back button and ButtonBackController both lead to OnStateBackButtonClicked, so
    /// states handle them the same way.
    /// </summary>
    protected override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
        this.currentStateProcessor.OnStateBackButtonClicked();
    }

    public void CastleMainCommandController_Event_ButtonClicked(CastleMainCommandController controller, CastleMainCommandButton.Command command)
    {
        this.currentStateProcessor.OnStateCastleMainCommandButtonClicked(command);
    }

    public void CastleSubCommandController_Event_ButtonClicked(CastleSubCommandController controller, CastleSubCommandButton.Command command)
    {
        this.currentStateProcessor.OnStateCastleSubCommandButtonClicked(command);
    }

    public void CostPanelController_Event_ValueChanged(CostPanelController controller)
    {
        this.currentStateProcessor.OnStateCostPanelValueChanged(controller);
    }

    public void ButtonConfirmController_Event_Clicked(ButtonConfirmController controller)
    {
        this.currentStateProcessor.OnStateButtonConfirmClicked(controller);
    }

    public void MoveUnitOnMapManager_Event_AllObjectsActionFinished(MoveUnitOnMapManager manager)
    {
        this.currentStateProcessor.OnStateMoveUnitOnMapFinished();
    }

    public void ButtonBackController_Event_Clicked(ButtonBackController controller)
    {
        this.currentStateProcessor.OnStateBackButtonClicked();
    }

    public void PopupWithTwoButtonsController_Event_ButtonClicked(PopupWithTwoButtonsController popupController, PopupWithTwoButtonsController.Button button)
    {
        this.currentStateProcessor.OnStatePopupWithTwoButtonsClicked(popupController, button);
    }

    public void CommonScrollListController_Event_HeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
    {
        this.currentStateProcessor.OnStateCommonScrollListHeroSlotSelected(controller, slot);
    }

    public void CommonScrollListController_Event_ArmySlotSelected(CommonScrollListController controller, CommonScrollSlotArmy slot)
    {
        this.currentStateProcessor.OnStateCommonScrollListArmySlotSelected(controller, slot);
    }

    public void CommonScrollListController_Event_AllySlotSelected(CommonScrollListController controller, CommonScrollSlotAlly slot)
    {
        this.currentStateProcessor.OnStateCommonScrollListAllySlotSelected(controller, slot);
    }

    public void BattlePrepareCardController_Event_SlotSelected(BattlePrepareCardController controller, ArmyInfo slotArmyInfo)
    {
        this.currentStateProcessor.OnStateBattlePrepareCardControllerSlotSelected(controller, slotArmyInfo);
    }

    public void BattlePrepareCardController_Event_FoodButtonSelected(BattlePrepareCardController controller)
    {
        this.currentStateProcessor.OnStateBattlePrepareCardControllerFoodButtonSelected(controller);
    }

    public void BattleInfoCardManager_Event_Finished(BattleInfoCardManager battleInfoCardManager, BattleManager battleManager)
    {
        this.currentStateProcessor.OnStateBattleInfoCardBattleFinished(battleInfoCardManager, battleManager);
    }

    public void BattleResultController_Event_AnimationFinished(BattleResultController controller)
    {
        this.currentStateProcessor.OnStateBattleResultAnimationFinished();
    }

    public void AutoBattleController_Event_ShowFinished(AutoBattleController controller)
    {
        this.currentStateProcessor.OnStateAutoBattleShowFinished();
    }

    /// <summary>
    /// Returns the shared processor for a state whether or not it is current; throws
    /// KeyNotFoundException for an unregistered state.
    /// </summary>
    public ScenePlayFSMState GetFSMStateProcessor(ScenePlayFSMState.State state)
    {
        return this.stateDictionary[state];
    }

    public void RecruitPopupController_Event_ButtonClicked(RecruitPopupController controller, ArmyInfo.Type type)
    {
        this.currentStateProcessor.OnStateRecruitPopupSelected(type);
    }

    public void EventPopupController_Event_Touched(EventPopupController controller)
    {
        this.currentStateProcessor.OnStateEventPopupControllerTouched(controller);
    }

    public void EventPopupController_Event_AutoClosed(EventPopupController controller)
    {
        this.currentStateProcessor.OnStateEventPopupControllerAutoClosed(controller);
    }

    public void ButtonTurnOverController_Event_Clicked(ButtonTurnOverController controller)
    {
        this.currentStateProcessor.OnStateButtonTurnOverClicked();
    }

    public void ButtonOptionController_Event_Clicked(ButtonOptionController controller)
    {
        this.currentStateProcessor.OnStateButtonOptionClicked();
    }

    public void NoticePopupController_Event_Touched(NoticePopupController controller)
    {
        this.currentStateProcessor.OnStateNoticePopupControllerTouched();
    }

    public void NoticePopupController_Event_AutoClosed(NoticePopupController controller)
    {
        this.currentStateProcessor.OnStateNoticePopupControllerAutoClosed();
    }
}
