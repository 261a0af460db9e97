/*
 * Holds one lord's diplomatic state and kingdom totals, and runs that lord's kingdom-level AI.
 * PoliticsInfo records, keyed by the other lord's identifier, are created on first lookup, decayed
 * by Update, and saved with the identifier, flag and target caps through WriteTo/ReadFrom. Castle,
 * hero, army, gold and food figures are recomputed from MapController.Current.gameInfo on each
 * call. The AI needs a call order: AI_Begin clears danger records, AI_UpdateEnemyKingdomInfo fills
 * them per enemy, and AI_UpdateKingdomPolicy turns them into attack and alliance targets.
 * Separately, AI_ResetKingdomCastleDanager followed by AI_UpdateKingdomCastleDanager for each
 * castle builds the ordering that AI_GetNextCastleToDoAction reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LordInfo : IXMemoryStream
{
	public int identifier;
	/// <summary>
	/// Keyed by the other lord's identifier; each value's targetLordIdentifier equals its key,
	/// which PoliticsInfo.CreateDictionary relies on when rebuilding after load.
	/// </summary>
	public Dictionary<int, PoliticsInfo> politicsInfoDictionay;
	public int flagIdentifier;

	/// <summary>
	/// Caps on how many lords the policy update picks as attack and alliance targets; both start at
	/// 1 and are re-rolled by InitializePolicyByGameInfoAISettingByPlayer.
	/// </summary>
	public int maxAttackTargetKingdomCount { get; private set;}
	public int maxAllianceTargetKingdomCount { get; private set;}
	/// <summary>
	/// Rebuilt by each policy update and not written by WriteTo; the alliance list below stays null
	/// until the first policy update, so AI_CreateAllianceTargetLordIdentifierList needs that
	/// update to have run.
	/// </summary>
	List<int> attackTargetLordIdentifierList = new List<int>();
	List<int> allianceTargetLordIdentifierList;

	public LordInfo()
	{
		politicsInfoDictionay = new Dictionary<int, PoliticsInfo>();
		maxAttackTargetKingdomCount = 1;
		maxAllianceTargetKingdomCount = 1;
	}

	#region IXMemoryStream

	static int SaveVersion = 1;

	/// <summary>
	/// The order of writes here is the save format; ReadFrom must read the same values in the same
	/// order, and any added field must go into both.
	/// </summary>
	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write(SaveVersion);
		memoryStream.Write(identifier);
		memoryStream.Write(politicsInfoDictionay.ValuesToList());
		memoryStream.Write(flagIdentifier);
		memoryStream.Write(maxAttackTargetKingdomCount);
		memoryStream.Write(maxAllianceTargetKingdomCount);
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		// The version is read first so the following reads line up with what WriteTo wrote.
		int saveVersion = memoryStream.ReadInt();

		identifier = memoryStream.ReadInt();
		politicsInfoDictionay = PoliticsInfo.CreateDictionary(memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<PoliticsInfo>());
		flagIdentifier = memoryStream.ReadInt();
		maxAttackTargetKingdomCount = memoryStream.ReadInt();
		maxAllianceTargetKingdomCount = memoryStream.ReadInt();
	}

	#endregion

	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so Defensive gives 1 attack and 5 or
	/// 6 alliance targets, Normal 1–2 attacks and 3–4 alliances, Offensive 3–4 attacks and 1–2
	/// alliances. Any other setting leaves the caps unchanged.
	/// </summary>
	public void InitializePolicyByGameInfoAISettingByPlayer()
	{
		if (MapController.Current.gameInfo.aiAggression == GameInfo.AIAggression.Defensive)
		{
			maxAttackTargetKingdomCount = 1;
			maxAllianceTargetKingdomCount = UnityEngine.Random.Range(5, 7);
		}
		else if (MapController.Current.gameInfo.aiAggression == GameInfo.AIAggression.Normal)
		{
			maxAttackTargetKingdomCount = UnityEngine.Random.Range(1, 3);
			maxAllianceTargetKingdomCount = UnityEngine.Random.Range(3, 5);
		}
		else if (MapController.Current.gameInfo.aiAggression == GameInfo.AIAggression.Offensive)
		{
			maxAttackTargetKingdomCount = UnityEngine.Random.Range(3, 5);
			maxAllianceTargetKingdomCount = UnityEngine.Random.Range(1, 3);
		}
		return;
	}

	public void Update()
	{
		// Each record loses one friendship point (floored at 0) and one remaining alliance month
		// per call.
		List<PoliticsInfo> politicsInfoList = politicsInfoDictionay.ValuesToList();
		foreach (PoliticsInfo politicsInfo in politicsInfoList)
		{
			politicsInfo.Update();
		}
	}

	public void RemovePoliticsInfo(int lordIdentifier)
	{
		if (politicsInfoDictionay.ContainsKey(lordIdentifier) == true)
			politicsInfoDictionay.Remove(lordIdentifier);
		// Dictionary.Remove returns false instead of throwing on a missing key, so an unknown lord
		// leaves both dictionaries unchanged.
		enemyKingdomDangerDictionary.Remove(lordIdentifier);
	}

	public PoliticsInfo GetPoliticsInfo(CastleInfo castleInfo)
	{
		return GetPoliticsInfo(castleInfo.heroLordIdentifier);
	}

	/// <summary>
	/// Creates and stores a zero-friendship, non-allied record on first lookup, so every query
	/// through here (Friendship, IsAlliance, TryAlly) adds an entry that is later decayed and
	/// saved.
	/// </summary>
	public PoliticsInfo GetPoliticsInfo(int lordIdentifier)
	{
		PoliticsInfo info;
		if (politicsInfoDictionay.ContainsKey(lordIdentifier) == false)
		{
			info = new PoliticsInfo(lordIdentifier);
			politicsInfoDictionay.Add(lordIdentifier, info);
		}
		else
		{
			info = politicsInfoDictionay[lordIdentifier];
		}

		return info;
	}

	/// <summary>
	/// Gain is 10 plus one point per 5 gold, plus 20 when neither side is the player, plus up to 5
	/// scaled by the messenger's charm over the ability maximum, then truncated. Example: 50 gold
	/// between two AI lords with a messenger at half the maximum charm gives 10 + 10 + 20 + 2.5 =
	/// 42.5, returned as 42. A negative total, which needs negative gold, becomes 1.
	/// </summary>
	public static int IncreaseFriendship(int lordSenderIdentifier, int lordReceiverIdentifier, int gold, int heroMessengerIdentifier)
	{
		float friendship = 10f + (gold / 5f);
		float heroCharmMaxFriendship = 5f;

		if (lordSenderIdentifier != MapController.Current.gameInfo.playerLordIdentifier
			&& lordReceiverIdentifier != MapController.Current.gameInfo.playerLordIdentifier)
		{
			friendship += 20f;
		}
		if (heroMessengerIdentifier != HeroInfo.HeroIdentifierNone())
		{
			friendship += (heroCharmMaxFriendship * XSingletonMonoObject<ScriptHero>.Instance.Get(heroMessengerIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM)) / HeroInfo.AblilityMax();
		}

		if (friendship < 0f)
		{
			friendship = 1f;
		}

		return (int)friendship;
	}

	public static int MaxGift()
	{
		return 100;
	}

	public static string MessageWhenDenyAlly()
	{
		string[] candidate = {
			"I don't think I need your power.",
			"It's too early to join you,",
			"Our future is still in veil,",
			"Show me your sincerity."
		};

		// Unity's integer Random.Range excludes its maximum, so any index from 0 to Length - 1 can
		// be picked; the other message pickers work the same way.
		return candidate[UnityEngine.Random.Range(0, candidate.Length)];
	}

	public static string MessageWhenAcceptAlly()
	{
		string[] candidate = {
			"I beleive in our infinity power.",
			"Finally, it's time to show our power!",
			"Let's fight against our enemy together!", 
			"I'll go with you forever!"
		};

		return candidate[UnityEngine.Random.Range(0, candidate.Length)];
	}

	public static string MessageWhenReceivedGift()
	{
		string[] candidate = {
			"I'll receive it considering our relationship.",
			"I appreciate you.",
			"Tell me anything you want!",
			"I'll reward you one day!"
		};

		return candidate[UnityEngine.Random.Range(0, candidate.Length)];
	}

	public static string MessageWhenCanceledAllianceByAI()
	{
		string[] candidate = {
			"I don't believe in you anymore!",
			"That's it!\nSee you on the battlefield!"
		};

		return candidate[UnityEngine.Random.Range(0, candidate.Length)];
	}

	public static string MessageWhenCanceledAllianceByPlayer()
	{
		string[] candidate = {
			"You'll regret someday!",
			"You'll pay for this!",
			"You'll be sorry for this!"
		};

		return candidate[UnityEngine.Random.Range(0, candidate.Length)];
	}

	#region Diplomacy

	public void SentGift(int receiverLordIdentifier, int heroMessengerIdentifier, int gold)
	{
		// Changes only this lord's record of the receiver; ReceivedGift is the receiving side's
		// counterpart, with sender and receiver swapped so the same amount results.
		GetPoliticsInfo(receiverLordIdentifier).IncreaseFriendship(IncreaseFriendship(identifier, receiverLordIdentifier, gold, heroMessengerIdentifier));
	}

	public void ReceivedGift(int senderLordIdentifier, int heroMessengerIdentifier, int gold)
	{
		GetPoliticsInfo(senderLordIdentifier).IncreaseFriendship(IncreaseFriendship(senderLordIdentifier, identifier, gold, heroMessengerIdentifier));
	}

	public bool IsAlliance(int lordIdentifier)
	{
		// An alliance lasts while its month counter is positive; PoliticsInfo.Update counts it
		// down once per call.
		if (GetPoliticsInfo(lordIdentifier).remainingAlliance > 0)
			return true;

		return false;
	}

	public List<CastleInfo> CreateAllianceCastleInfoList()
	{
		// Collects the castles of every lord this one is currently allied with into one list.
		List<int> allianceLordIdentifierList = CreateAllianceLordIdentifierList();
		List<CastleInfo> allianceCastleInfoList = new List<CastleInfo>();
		foreach (int allianceLordIdentifier in allianceLordIdentifierList)
		{
			allianceCastleInfoList.Add(MapController.Current.gameInfo.GetLordInfo(allianceLordIdentifier).CreateCastleInfoList());
		}
		return allianceCastleInfoList;
	}

	public List<int> CreateAllianceLordIdentifierList()
	{
		List<int> allianceLordIdentifierList = new List<int>();

		List<PoliticsInfo> politicsInfoList = politicsInfoDictionay.ValuesToList();
		foreach (PoliticsInfo politicsInfo in politicsInfoList)
		{
			if (politicsInfo.remainingAlliance > 0)
				allianceLordIdentifierList.Add(politicsInfo.targetLordIdentifier);
		}

		return allianceLordIdentifierList;
	}

	public bool LinkedToEnemyKingdom(int lordIdentifier)
	{
		// True as soon as any castle of this kingdom reports a link to that lord's kingdom; with
		// no castles the result is false.
		List<CastleInfo> myKingdomCastleInfoList = CreateCastleInfoList();
		foreach (CastleInfo castleInfo in myKingdomCastleInfoList)
		{
			if (castleInfo.LinkedToEnemyKingdom(lordIdentifier) == true)
				return true;
		}

		return false;
	}

	public int Friendship(int lordTargetIdentifier)
	{
		return GetPoliticsInfo(lordTargetIdentifier).friendship;
	}

	/// <summary>
	/// Refused outright when the target is one of this lord's current attack targets. Otherwise
	/// stored friendship plus up to 30 from the messenger's charm must reach 90: friendship 70 with
	/// a messenger at full charm gives 100 and succeeds, while 70 with no messenger fails. Nothing
	/// is changed here; Ally records the alliance.
	/// </summary>
	public bool TryAlly(int lordTargetIdentifier, int heroMessengerIdentifier)
	{
		if (AI_EnemyKingdomIsAttackTarget(lordTargetIdentifier) == true)
			return false;

		float friendship = Friendship(lordTargetIdentifier);
		float heroCharmMaxFriendship = 30f;
		if (heroMessengerIdentifier != HeroInfo.HeroIdentifierNone())
		{
			friendship += (heroCharmMaxFriendship * XSingletonMonoObject<ScriptHero>.Instance.Get(heroMessengerIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM)) / HeroInfo.AblilityMax();
		}

		if (friendship >= 90f)
			return true;

		return false;
	}

	public void Ally(int lordTargetIdentifier)
	{
		GetPoliticsInfo(lordTargetIdentifier).Ally();
	}

	public void CancelAlly(int lordTargetIdentifier)
	{
		GetPoliticsInfo(lordTargetIdentifier).CancelAlly();
	}

	/// <summary>
	/// The penalty is -50 (half of the 100 maximum) and lands in both directions, this lord's view
	/// of the canceller and the canceller's view of this lord, each clamped at 0 by
	/// PoliticsInfo.IncreaseFriendship.
	/// </summary>
	public void DecreaseFriendshipWithLordCanceledAllyWithOtherLord(LordInfo lordCanceldAlly)
	{
		GetPoliticsInfo(lordCanceldAlly.identifier).IncreaseFriendship(PoliticsInfo.FriendshipPenaltyWithLordCanceledAllyWithOtherLord());
		lordCanceldAlly.GetPoliticsInfo(this.identifier).IncreaseFriendship(PoliticsInfo.FriendshipPenaltyWithLordCanceledAllyWithOtherLord());
	}

	#endregion

	#region Load

	/// <summary>
	/// Dictionary.Add throws on a duplicate identifier, so the list must hold each lord once.
	/// </summary>
	public static Dictionary<int, LordInfo> CreateDictionary(List<LordInfo> infoList)
	{
		Dictionary<int, LordInfo> dictionary = new Dictionary<int, LordInfo>();
		foreach (LordInfo info in infoList)
		{
			dictionary.Add(info.identifier, info);
		}
		return dictionary;
	}

	#endregion

	/// <summary>
	/// Sums food over every castle the game currently assigns to this lord; with no castles the
	/// total is 0.
	/// </summary>
	public int TotalFood()
	{
		List<CastleInfo> infoList = MapController.Current.gameInfo.CreateCastleListWithLord(identifier);
		int food = 0;
		foreach (CastleInfo info in infoList)
		{
			food += info.parameterInfo.food;
		}
		return food;
	}

	public int TotalGold()
	{
		List<CastleInfo> infoList = CreateCastleInfoList();
		int gold = 0;
		foreach (CastleInfo info in infoList)
		{
			gold += info.parameterInfo.gold;
		}
		return gold;
	}

	public List<CastleInfo> CreateCastleInfoList()
	{
		return MapController.Current.gameInfo.CreateCastleListWithLord(identifier);
	}

	public int NationFlagIdentifier()
	{
		return flagIdentifier;
	}

	/// <summary>
	/// Heroes are merged castle by castle with AddIfDoesNotContain, and HeroCount counts this
	/// merged list.
	/// </summary>
	public List<HeroInfo> CreateHeroInfoList()
	{
		List<CastleInfo> infoList = CreateCastleInfoList();
		List<HeroInfo> heroInfoList = new List<HeroInfo>();
		foreach (CastleInfo info in infoList)
		{
			heroInfoList.AddIfDoesNotContain(info.heroInfoDictionary.ValuesToList());
		}
		return heroInfoList;
	}

	public int HeroCount()
	{
		return CreateHeroInfoList().Count;
	}

	public List<ArmyInfo> CreateArmyList()
	{
		List<CastleInfo> infoList = CreateCastleInfoList();
		List<ArmyInfo> armyInfoList = new List<ArmyInfo>();
		foreach (CastleInfo info in infoList)
		{
			armyInfoList.Add(info.armyInfoList);
		}
		return armyInfoList;
	}

	public int ArmyAmount()
	{
		return ArmyInfo.TotalAmount(CreateArmyList());
	}

	public bool OwnedByPlayer()
	{
		if (MapController.Current.gameInfo.playerLordIdentifier == identifier)
			return true;

		return false;
	}

	/// <summary>
	/// Uses this lord's own identifier as the key into the game's hero dictionary; the indexer
	/// throws KeyNotFoundException when no hero has that identifier.
	/// </summary>
	public HeroInfo GetHeroInfo()
	{
		return MapController.Current.gameInfo.heroInfoDictionary[this.identifier];
	}

	/// <summary>
	/// Strictly fewer: with minimumHeroCount 2, castles holding 0 or 1 hero are returned and a
	/// castle with 2 is not.
	/// </summary>
	public List<CastleInfo> CastleListWithHeroCountBelow(int minimumHeroCount)
	{
		List<CastleInfo> castleInfoList = new List<CastleInfo>();
		foreach (CastleInfo info in CreateCastleInfoList())
		{
			if (info.heroInfoDictionary.Count < minimumHeroCount)
				castleInfoList.Add(info);
		}
		return castleInfoList;
	}

	#region AI

	/// <summary>
	/// Hands turn preprocessing to each castle this lord currently rules, in the order
	/// CreateCastleInfoList returns them.
	/// </summary>
	public void AI_PreProcessOfTurn()
	{
		List<CastleInfo> myKingdomCastleInfoList = CreateCastleInfoList();
		foreach (CastleInfo myKingdomCastleInfo in myKingdomCastleInfoList)
		{
			myKingdomCastleInfo.AI_PreProcessOfTurn();
		}
	}

	#endregion

	#region Kingdom AI

	/// <summary>
	/// Scores how threatening one enemy lord's kingdom is: each enemy castle adds its army power
	/// divided by one less than its path-node count to this lord's nearest castle, so near and
	/// strong castles weigh most. Example: power 300 at 4 nodes adds 300 / 3 = 100. The score is
	/// recomputed from current game state on each UpdateDanger.
	/// </summary>
	class KingdomDanger
	{
		public int lordIdentifier;
		public int enemyLordIdentifier;
		public float danger;

		public KingdomDanger(int lordIdentifier, int enemyLordIdentifier)
		{
			this.lordIdentifier = lordIdentifier;
			this.enemyLordIdentifier = enemyLordIdentifier;

			UpdateDanger();
		}

		public void UpdateDanger()
		{
			List<CastleInfo> enemyKingdomCastleList = MapController.Current.gameInfo.CreateCastleListWithLord(this.enemyLordIdentifier);
			this.danger = 0f;
			foreach (CastleInfo enemyKingdomCastleInfo in enemyKingdomCastleList)
			{
				int distanceBetweenSourceCastle = enemyKingdomCastleInfo.PathNodeCountToNearestCastleOfEnemyKingdom(this.lordIdentifier);
				this.danger += (enemyKingdomCastleInfo.ArmyPower() / (distanceBetweenSourceCastle - 1));
			}
		}

		public LordInfo EnemyLord()
		{
			return MapController.Current.gameInfo.GetLordInfo(enemyLordIdentifier);
		}
	};

	/// <summary>
	/// Per-enemy danger records, cleared by AI_Begin, filled by AI_UpdateEnemyKingdomInfo, and not
	/// saved.
	/// </summary>
	Dictionary<int, KingdomDanger> enemyKingdomDangerDictionary = new Dictionary<int, KingdomDanger>();
	List<KingdomDanger> sortedEnemyKingdomDangerList;

	public void AI_Begin()
	{
		enemyKingdomDangerDictionary = new Dictionary<int, KingdomDanger>();
	}

    /// <summary>
    /// Starts a fresh castle ordering; it must run before the per-castle updates each round,
    /// because those updates only add to it.
    /// </summary>
    public void AI_ResetKingdomCastleDanager()
    {
		sortedByDangerCastleList = new SortedList<float, CastleInfo>(new XComparerFloatAscendingOrder());
    }

    /// <summary>
    /// Refreshes the castle's highest danger and files the castle under that value; the sorted list
    /// is null until AI_ResetKingdomCastleDanager has run.
    /// </summary>
    public void AI_UpdateKingdomCastleDanager(CastleInfo castleInfo)
	{
        castleInfo.AI_UpdateHighestDanger();
        sortedByDangerCastleList.Add(castleInfo.highestDanger, castleInfo);
    }

	List<CastleInfo> castleListSortedByDanger;
	SortedList<float, CastleInfo> sortedByDangerCastleList;

	/// <summary>
	/// Walks castles in the stored danger order and returns the first one that can still act and is
	/// not ruled by the player, or null when none qualifies.
	/// </summary>
	public CastleInfo AI_GetNextCastleToDoAction()
	{
		List<CastleInfo> castleInfoList = sortedByDangerCastleList.ValuesToList();
		foreach (CastleInfo info in castleInfoList)
		{
			if (info.CanDoAction() == true && info.RuledByPlayer() == false)
				return info;
		}
		return null;
	}

	public List<CastleInfo> AI_CreateCastleListSortedByDangerAscendingOrder()
	{
		return sortedByDangerCastleList.ValuesToList();
	}

	public void AI_UpdateEnemyKingdomInfo(int enemyLordIdentifier)
	{
		AI_UpdateEnemyKingdomDanger(enemyLordIdentifier);
	}

	public void AI_UpdateKingdomPolicy()
	{
		AI_UpdateSortedEnemyNationDanagerList();
	}

	/// <summary>
	/// A new enemy gets a record whose constructor computes its danger at once; an existing record
	/// is recomputed in place.
	/// </summary>
	void AI_UpdateEnemyKingdomDanger(int enemyLordIdentifier)
	{
		if (enemyKingdomDangerDictionary.ContainsKey(enemyLordIdentifier) == false)
		{
			KingdomDanger kingdomDanger = new KingdomDanger(this.identifier, enemyLordIdentifier);
			enemyKingdomDangerDictionary.Add(kingdomDanger.enemyLordIdentifier, kingdomDanger);
		}
		else
		{
			enemyKingdomDangerDictionary[enemyLordIdentifier].UpdateDanger();
		}
	}

	/// <summary>
	/// Orders enemies by danger with XComparerFloatAscendingOrder, then walks that order from the
	/// front, choosing attack targets up to maxAttackTargetKingdomCount and skipping allies and
	/// lords no castle here is linked to. Alliance targets come from the opposite end, up to
	/// maxAllianceTargetKingdomCount, skipping the player.
	/// </summary>
	public void AI_UpdateSortedEnemyNationDanagerList()
	{
		SortedList<float, KingdomDanger> checkEnemyNationDangerSortedList = new SortedList<float, KingdomDanger>(new XComparerFloatAscendingOrder());
		List<KingdomDanger> kingdomDangerList = enemyKingdomDangerDictionary.ValuesToList();
		foreach (KingdomDanger checkEnemyNationDanger in kingdomDangerList)
		{
			checkEnemyNationDangerSortedList.Add(checkEnemyNationDanger.danger, checkEnemyNationDanger);
		}
		sortedEnemyKingdomDangerList = checkEnemyNationDangerSortedList.ValuesToList();

		attackTargetLordIdentifierList = new List<int>();
		foreach (KingdomDanger checkKingdomDanger in sortedEnemyKingdomDangerList.Clone())
		{
			if (attackTargetLordIdentifierList.Count >= maxAttackTargetKingdomCount)
				break;

			if (IsAlliance(checkKingdomDanger.enemyLordIdentifier) == true)
				continue;
			if (LinkedToEnemyKingdom(checkKingdomDanger.enemyLordIdentifier) == false)
				continue;

			attackTargetLordIdentifierList.Add(checkKingdomDanger.enemyLordIdentifier);
		}

		allianceTargetLordIdentifierList = new List<int>();
		// The alliance list is reset before this return, so a player-owned lord ends with an empty
		// list rather than a stale one.
		if (OwnedByPlayer() == true)
			return;

		foreach (KingdomDanger checkKingdomDanger in sortedEnemyKingdomDangerList.CloneReversed())
		{
			if (allianceTargetLordIdentifierList.Count >= maxAllianceTargetKingdomCount)
				break;

            // This stops the walk instead of skipping: with order A, B, C, D and attack target B,
            // the reversed walk may take D and C, then ends at B, so alliance candidates lie
            // beyond every attack target.
            if (attackTargetLordIdentifierList.Contains(checkKingdomDanger.enemyLordIdentifier) == true)
                break;

			if (MapController.Current.gameInfo.playerLordIdentifier == checkKingdomDanger.enemyLordIdentifier)
				continue;

			allianceTargetLordIdentifierList.Add(checkKingdomDanger.enemyLordIdentifier);
		}
	}

	/// <summary>
	/// Reads the list from the last policy update; before any update it is empty and no lord counts
	/// as a target.
	/// </summary>
	public bool AI_EnemyKingdomIsAttackTarget(int enemyLordIdentifier)
	{
		return AI_CreateAttackTargetLordIdentifierList().Contains(enemyLordIdentifier);
	}

	public List<int> AI_CreateAttackTargetLordIdentifierList()
	{
		return attackTargetLordIdentifierList.Clone();
	}

	public List<int> AI_CreateAllianceTargetLordIdentifierList()
	{
		return allianceTargetLordIdentifierList.Clone();
	}

	/// <summary>
	/// This and the two methods below share one shape: keep castles linked to an enemy kingdom that
	/// also pass one AI check, needing food here, being in danger or preparing an attack below.
	/// </summary>
	public List<CastleInfo> AI_CreateNeedResourceSupportCastleInfoListOfKingdom()
	{
		List<CastleInfo> castleInfoList = CreateCastleInfoList();
		List<CastleInfo> needResourceSupportCastleInfoListOfKingdom = new List<CastleInfo>();
		foreach (CastleInfo info in castleInfoList)
		{
			if (info.LinkedToEnemyKingdom() == false)
				continue;
			if (info.AI_NeedMoreFood() == false)
				continue;

			needResourceSupportCastleInfoListOfKingdom.Add(info);
		}
		return needResourceSupportCastleInfoListOfKingdom;
	}

	public List<CastleInfo> AI_CreateNeedArmySupportToDefenseCastleInfoListOfKingdom()
	{
		List<CastleInfo> castleInfoList = CreateCastleInfoList();
		List<CastleInfo> needArmySupportToDefenseCastleInfoListOfKingdom = new List<CastleInfo>();
		foreach (CastleInfo info in castleInfoList)
		{
			if (info.LinkedToEnemyKingdom() == false)
				continue;
			if (info.AI_InDanger() == false)
				continue;

			needArmySupportToDefenseCastleInfoListOfKingdom.Add(info);
		}
		return needArmySupportToDefenseCastleInfoListOfKingdom;
	}

	public List<CastleInfo> AI_CreateNeedArmySupportToAttackCastleInfoListOfKingdom()
	{
		List<CastleInfo> castleInfoList = CreateCastleInfoList();
		List<CastleInfo> needArmySupportToAttackCastleInfoListOfKingdom = new List<CastleInfo>();
		foreach (CastleInfo info in castleInfoList)
		{
			if (info.LinkedToEnemyKingdom() == false)
				continue;
			if (info.AI_PreparingAttack() == false)
				continue;

			needArmySupportToAttackCastleInfoListOfKingdom.Add(info);
		}
		return needArmySupportToAttackCastleInfoListOfKingdom;
	}
	#endregion
}
