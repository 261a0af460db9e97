/*
 * Base class for the play scene's state handlers, which override the lifecycle hooks (initialize,
 * enter with arguments, update, exit) and the many UI and game event hooks. Most hooks do nothing
 * here, and a few play a select or cancel sound. The helper methods keep no state of their own.
 * They forward transitions and queries to ScenePlayManager.ActiveScene, which holds the current
 * state and handles push, pop and replace. StateChangeInfo packs a replace, push or pop request as
 * a value that ChangeState can apply.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePlayFSMState
{
	public class StateChangeInfo
	{
		public enum StateChangeType
		{
			Replace,
			Push,
			Pop
		}
		public StateChangeType type;
		public State newState;
		public object[] args;

		/// <summary>
		/// Used for Pop, which needs no target: newState is left at its default, Standby, and args
		/// stays null.
		/// </summary>
		public StateChangeInfo(StateChangeType type)
		{
			this.type = type;
		}
		
		/// <summary>
		/// With params, callers list the enter arguments inline; ChangeState forwards them
		/// unchanged.
		/// </summary>
		public StateChangeInfo(StateChangeType type, State state, params object[] args)
		{
			this.type = type;
			this.newState = state;
			this.args = args;
		}
	}

	/// <summary>
	/// Members are numbered in declaration order from Standby = 0; the indentation only groups
	/// states by the UI box they belong to.
	/// </summary>
	public enum State
	{
		// Standby Box
		Standby,

		// Castle Selected
		PlayerCastleSelected,
		OtherCastleSelected,

			// box of sub command
			SubCommand,
				SubCommandResourceSend,
				SubCommandResourcePurchase,
				SubCommandResourceSell,
				SubCommandResourceHunt,
				SubCommandMilitaryFight,
				SubCommandMilitaryMove,
				SubCommandMilitaryTrain,
				SubCommandMilitaryRecruit,
				SubCommandMilitaryBuildCastleWall,
				SubCommandMilitaryInfo,
				SubCommandHeroScout,
				SubCommandHeroMove,
				SubCommandHeroInfo,
				SubCommandDiplimacyGift,
				SubCommandDiplimacyAlly,
				SubCommandDiplimacyCancelAlly,
				SubCommandDiplimacyInfo,
				SubCommandCastleBuildFarm,
				SubCommandCastleBuildMarket,
				SubCommandCastleHoldFestival,

		// box of prepare battle
		PrepareForBattle,
			// 지원 부대를 부를것인지 결정
			RequestReinforce,

		// box of battle process 
		AskShowBattle,
		ShowBattleUnitMoveOnMap,
		ShowBattleOnMap,
		ShowBattleOnInfoCard,

		// AI control box
		NationAI,
		CastleAI,

		// castle event box
		CastleRandomEvent,
		
		// Turn change info box
		PostProcessOfTurn,

		// Ending
		ShowEnding,

		MoveCameraToPlayAI,
		MoveCameraToPlayPlayer
	}

	public virtual void OnStateInitialize()
	{
	}

	/// <summary>
	/// args are whatever the caller passed with the transition, so their count, order and types are
	/// a contract between that caller and the overriding state.
	/// </summary>
	public virtual void OnStateEnter(params object[] args)
	{
	}

	public virtual void OnStateUpdate()
	{
	}

	public virtual void OnStateExit()
	{
	}

	/// <summary>
	/// Base versions that play a sound do so only when an override calls base.
	/// </summary>
	public virtual void OnStateCastleSelected(CastleController castleController)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public virtual void OnStateEmptySpaceClicked()
	{
	}

	public virtual void OnStateCameraAnimationFinished()
	{
	}

	public virtual void OnStateBackButtonClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
	}
	
	public virtual void OnStateButtonConfirmClicked(ButtonConfirmController controller)
	{
	}

	public virtual void OnStateButtonOptionClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}
	
	public virtual void OnStateButtonTurnOverClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public virtual void OnStateCastleMainCommandButtonClicked(CastleMainCommandButton.Command command)
	{
	}
	
	public virtual void OnStateCastleSubCommandButtonClicked(CastleSubCommandButton.Command command)
	{
	}

	public virtual void OnStateCostPanelValueChanged(CostPanelController controller)
	{
	}

	public virtual void OnStateMoveUnitOnMapFinished()
	{
	}

	public virtual void OnStatePopupWithTwoButtonsClicked(PopupWithTwoButtonsController controller, 
	                                              		  PopupWithTwoButtonsController.Button button)
	{
	}

	public virtual void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public virtual void OnStateCommonScrollListArmySlotSelected(CommonScrollListController controller, CommonScrollSlotArmy slot)
	{
	}

	public virtual void OnStateCommonScrollListAllySlotSelected(CommonScrollListController controller, CommonScrollSlotAlly slot)
	{
	}
	
	public virtual void OnStateBattlePrepareCardControllerSlotSelected(BattlePrepareCardController controller, ArmyInfo slotArmyInfo)
	{
	}

	public virtual void OnStateBattlePrepareCardControllerFoodButtonSelected(BattlePrepareCardController controller)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
	}

	public virtual void OnStateBattleInfoCardBattleFinished(BattleInfoCardManager battleInfoCardManager, BattleManager battleManager)
	{
	}

	public virtual void OnStateBattleResultAnimationFinished()
	{
	}

	public virtual void OnStateAutoBattleShowFinished()
	{
	}

	public virtual void OnStateRecruitPopupSelected(ArmyInfo.Type type)
	{
	}

	public virtual void OnStateEventPopupControllerTouched(EventPopupController controller)
	{
	}

	public virtual void OnStateEventPopupControllerAutoClosed(EventPopupController controller)
	{
	}

	public virtual void OnStateNoticePopupControllerTouched()
	{
	}

	public virtual void OnStateNoticePopupControllerAutoClosed()
	{
	}

	/// <summary>
	/// Reads the manager's current state, so a handler that isn't active still reports the active
	/// one.
	/// </summary>
	public ScenePlayFSMState.State GetState()
	{
		return ScenePlayManager.ActiveScene.currentState;
	}
	
	public void SetState(State newState, params object[] args)
	{
		ScenePlayManager.ActiveScene.SetState(newState, args);
	}

	public void PushState(State newState, params object[] args)
	{
		ScenePlayManager.ActiveScene.PushState(newState, args);
	}

	public void ReturnToPreviousState()
	{
		ScenePlayManager.ActiveScene.PopState();
	}

	public void ReturnToPreviousState(params object[] newParameters)
	{
		ScenePlayManager.ActiveScene.PopState(newParameters);
	}

	public void ReturnToFirstState()
	{
		ScenePlayManager.ActiveScene.ReturnToFirstState();
	}

	public ScenePlayFSMState.State OldState()
	{
		return ScenePlayManager.ActiveScene.OldState();
	}

	/// <summary>
	/// Dispatches a packed request; Pop ignores newState and args.
	/// </summary>
	public void ChangeState(StateChangeInfo changeInfo)
	{
		switch(changeInfo.type)
		{
		case StateChangeInfo.StateChangeType.Pop:
			this.ReturnToPreviousState();
			break;
		case StateChangeInfo.StateChangeType.Replace:
			this.SetState(changeInfo.newState, changeInfo.args);
			break;
		case StateChangeInfo.StateChangeType.Push:
			this.PushState(changeInfo.newState, changeInfo.args);
			break;
		}
	}

	/// <summary>
	/// Returns another state's handler through the manager, so one state can reach another state's
	/// handler.
	/// </summary>
	public ScenePlayFSMState GetFSMStateProcessor(State state)
	{
		return ScenePlayManager.ActiveScene.GetFSMStateProcessor(state);
	}
}
