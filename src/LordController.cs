/*
 * Drives the lord AI for a turn. A pre-turn pass runs over every lord first. Then, for each lord,
 * AI_Begin stores that lord in lordInfoProcessing, which every later step uses. AI_Begin must
 * therefore be called before the castle-danger, enemy-info and next-castle steps.
 */
using UnityEngine;

public class LordController : XSingletonMonoObject<LordController>
{
	LordInfo lordInfoProcessing;

	#region AI
	public void AI_PreProcessOfTurn()
	{
		foreach (LordInfo lordInfo in MapController.Current.gameInfo.CreateLordInfoList())
		{
			lordInfo.AI_PreProcessOfTurn();
		}
	}

	public void AI_Begin(LordInfo lordInfo)
	{
		lordInfoProcessing = lordInfo;
		lordInfoProcessing.AI_Begin();
	}

	public void AI_UpdateKingdomCastlesDanager()
	{
		// The danger values are reset first, so each call rebuilds them from the lord's current
		// castles and does not add to the previous turn's values.
		lordInfoProcessing.AI_ResetKingdomCastleDanager();
		foreach (CastleInfo castleInfo in lordInfoProcessing.CreateCastleInfoList())
		{
			lordInfoProcessing.AI_UpdateKingdomCastleDanager(castleInfo);
		}
	}

	public void AI_UpdateEnemyKingdomInfo()
	{
		foreach (int enemyLordIdentifier in MapController.Current.gameInfo.CreateEnemyLordIdentifierListOf(lordInfoProcessing.identifier))
		{
			lordInfoProcessing.AI_UpdateEnemyKingdomInfo(enemyLordIdentifier);
		}
		// The policy is updated only after every enemy kingdom has been assessed.
		lordInfoProcessing.AI_UpdateKingdomPolicy();
	}

	public CastleInfo AI_GetNextCastleToDoAction()
	{
		return lordInfoProcessing.AI_GetNextCastleToDoAction();
	}
	#endregion
}
