/*
 * Shows the heroes of one castle as a list beside its info card, with the castle cursored blue.
 * Back or empty space returns to the previous state, and OnStateExit closes all of it.
 */
using UnityEngine;

public class ScenePlayStateSubCommandHeroInfo : ScenePlayFSMState
{
	CastleController castleProcessing;

	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);
		// Exactly one CastleController argument is required; otherwise it logs an error and shows
		// nothing.
		if (args.Length != 1 || !(args [0] is CastleController))
		{
			Debug.LogError ("ScenePlayStateSubCommandHeroMove : EnterState need one parameter as CastleController ");
			return;
		}
		castleProcessing = (CastleController)args [0];
		CastleInfoCardController.Current.Open (castleProcessing);
		ButtonBackController.Current.Open ();
		castleProcessing.EnableCursor (CastleController.CursorColor.Blue, true);
		CommonScrollListController.Current.Open ("Hero info");
		foreach (HeroInfo heroInfo in castleProcessing.castleInfo.CreateHeroInfoList())
		{
			// Every slot starts selected, and this state handles no slot selection.
			CommonScrollListController.Current.AddHero (heroInfo.identifier).SetSelected (true);
		}
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
		CommonScrollListController.Current.Close();
		CastleInfoCardController.Current.Close ();
		CastleManager.Current.DisableCastleCursor ();
		ButtonBackController.Current.Close ();
	}

	public override void OnStateEmptySpaceClicked ()
	{
		base.OnStateEmptySpaceClicked ();
		ReturnToPreviousState ();
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();
		ReturnToPreviousState ();
	}
}
