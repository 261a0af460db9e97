/*
 * Runs the AI turn one lord at a time. The first entry after OnStateInitialize builds a queue of
 * lord identifiers, and each update asks LordController for the next castle of the front lord to
 * act on. A castle that is found is handed to the pushed CastleAI state. When no castle is left,
 * that lord is dropped and the next one begins, and an empty queue moves on to PostProcessOfTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStateNationAI : ScenePlayFSMState {

	private List<int> lordIdentifierListToProcess;

	/// <summary>
	/// Set by OnStateInitialize and cleared on the next entry, so entries without a new initialize
	/// keep the current queue and only reopen the message bar.
	/// </summary>
	private bool initialize = false;

	private LordController lordController;


	public ScenePlayStateNationAI() {

	}


	public override void OnStateInitialize() {
		base.OnStateInitialize();

		this.initialize = true;
	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		if (args.Length != 0) {
			Debug.LogError("ScenePlayStateNationAI : EnterState does not need parameters ");
			return;
		} 

		if (initialize) {
			// process the lord turn

			this.initialize = false;

			this.lordIdentifierListToProcess = new List<int>();
			this.lordIdentifierListToProcess.Add(MapController.Current.gameInfo.playerLordIdentifier);
			// The player lord goes first, then the other lords in random order;
			// AddIfDoesNotContain keeps the player from being queued twice.
			this.lordIdentifierListToProcess.AddIfDoesNotContain(MapController.Current.gameInfo.CreateLordIdentifierList().CloneRandomlyArranged());

			this.PrepareNation();
		}

		MessageBarController.Current.Open("AI is processing");
	}

	public override void OnStateExit() {
		base.OnStateExit();

		MessageBarController.Current.Close();
	}

	public override void OnStateUpdate() {
		base.OnStateUpdate();

		// Each frame handles one castle action or one lord change, always for the front of the
		// queue.
		this.ProcessNation(this.lordIdentifierListToProcess.FirstItem());
	}


	// ai process

	private void ProcessNation(int lordIdentifier) {
		// Update condition of this kingdom's castle and update AttackToKingdom if possible
		XSingletonMonoObject<LordController>.Instance.AI_UpdateKingdomCastlesDanager();
		XSingletonMonoObject<LordController>.Instance.AI_UpdateEnemyKingdomInfo();

		// Kingdom danger and enemy data are refreshed before every pick, so each choice sees the
		// latest map.
		CastleInfo castleToProcess = XSingletonMonoObject<LordController>.Instance.AI_GetNextCastleToDoAction();

		if (castleToProcess == null) {
			this.lordIdentifierListToProcess.RemoveFirstItem();
			this.PrepareNation();
		}
		else {
			this.ProcessCastle(castleToProcess);
		}

	}

	private void ProcessCastle(CastleInfo castleToProcess) {
		this.PushState(State.CastleAI, castleToProcess.GetEventListenerAs<CastleController>());
	}

	private void PrepareNation() {
		// process if all clear
		if (this.lordIdentifierListToProcess.Count == 0) {
			this.GetFSMStateProcessor(State.PostProcessOfTurn).OnStateInitialize();
			this.SetState(State.PostProcessOfTurn);
		} 
		else {
			if (MapController.Current.gameInfo.GetLordInfo(this.lordIdentifierListToProcess.FirstItem()) == null) return;
			XSingletonMonoObject<LordController>.Instance.AI_Begin(MapController.Current.gameInfo.GetLordInfo(this.lordIdentifierListToProcess.FirstItem()));
		}

	}




}
