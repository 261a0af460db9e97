/*
 * Lord card fixed on the player's lord. It reads MapController.Current, so a scenario must be
 * prepared first.
 */
using UnityEngine;

public class PlayerLordInfoCardController : LordInfoCardController
{
	/// <summary>
	/// The new keyword hides the base class's Current, so each card type keeps its own instance.
	/// </summary>
	public static new PlayerLordInfoCardController Current;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;
	}

	#endregion

	public void Open()
	{
		OpenLord(MapController.Current.gameInfo.playerLordIdentifier);
	}
}
