/*
 * Holds the whole state of a running game: the settings chosen by the player, heroes, free heroes,
 * castles, lords and the date. Each kind of record is kept in a dictionary keyed by its
 * identifier, and the whole state is saved or loaded through XMemoryStream. Each turn the caller
 * runs PreProcessOfTurn, which advances the date and then updates castles, heroes, free heroes and
 * lords in that order. It then runs PostProcessOfTurn, which finishes castle events and may report
 * one random event to the single registered listener. Most other methods are lookups or filtered
 * lists built from those dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInfo : IXMemoryStream
{
	// public
	public interface EventListener {
		/// <summary>
		/// Called from PostProcessCastleRandomEvent only when the generated event is not
		/// Event.None.
		/// </summary>
		void GameInfo_Event_RandomEventOccured( GameInfo gameInfo , CastleEventGenerator.CastleEvent castleEvent );
	}

	/// <summary>
	/// Every setting enum below is saved as its integer value, so reordering or inserting members
	/// changes what existing saves load as.
	/// </summary>
	public enum AIAggression 
	{
		Defensive,
		Normal,
		Offensive,
		Max
	}
	public enum ResourceAmount
	{
		Insufficient,
		Normal,
		Sufficient,
		Max,
	}
	public enum DisasterFrequency
	{
		Rare,
		Normal,
		Frequent,
		Max
	}
	public enum DisasterOccurrenceProbability
	{
		Low,
		Normal,
		High,
	}
	public enum PopulationGrowth {
		Low,
		Normal,
		High,
	}
	public enum EffectDevelopmentCommand {
		Low,
		Normal,
		High,
	}
	public enum GettingFoodByHunt {
		Low,
		Normal,
		High,
	}
	public enum FoodPrice
	{
		Low,
		Normal,
		High,
	}
	public enum CastleWallAttackPower
	{
		Low,
		Normal,
		High,
	}
	public enum CastleWallCost
	{
		Low,
		Normal,
		High,
	}

	public enum FoodConsumptionOfArmy
	{
		Low,
		Normal,
		High,
	}
	public enum MilitaryRecruitAmount
	{
		Low,
		Normal,
		High,
	}
	public enum MilitaryRecruitCost
	{
		Low,
		Normal,
		High,
	}
	public enum EffectTrain
	{
		Low,
		Normal,
		High,
	}

	public int scenarioIdentifier;
	/// <summary>
	/// Decides which castles count as the player's in CreateCastleListOfPlayer, GameFinished,
	/// CapitalOfPlayerKingdom and the recruit messages.
	/// </summary>
	public int playerLordIdentifier = 0;

	// AI
	public AIAggression aiAggression;
	public ResourceAmount resourceAmountPlayer;
	public ResourceAmount resourceAmountEnemy;
	public DisasterFrequency disasterFrequency;
	public DisasterOccurrenceProbability disasterOccurrentProbabilityOfCastle;
	public int actionPointOfPlayerKingdom;	
	public int actionPointOfEnemyKingdom;	


	// Population;
	public PopulationGrowth populationGrowth;
	public EffectDevelopmentCommand effectOfDevelopmentCommand;
	public GettingFoodByHunt gettingFoodByHunt;

	// Food
	public FoodPrice foodPrice;

	// Castle
	public CastleWallAttackPower castleWallAttackPower;
	public CastleWallCost castleWallCost;

	// Military
	public FoodConsumptionOfArmy foodConsumptionOfArmy;
	public MilitaryRecruitAmount militaryRecruitAmount;
	public MilitaryRecruitCost militaryRecruitCost;
	public EffectTrain effectOfTrain;


	// Hero
	public Dictionary<int,HeroInfo> heroInfoDictionary;
	// Roaming, Free
	public Dictionary<int,FreeHeroInfo> freeHeroInfoDictionary;
	/// <summary>
	/// Only one listener is held; a later registration replaces it, and while it is null random
	/// events are generated but not reported.
	/// </summary>
	private EventListener eventListener;

	public Dictionary<int,CastleInfo> castleInfoDictionary;
	Dictionary<int,LordInfo> lordInfoDictionary;

	public DateInfo dateInfo;

	// public

	public GameInfo() {
		// Only the lord dictionary is created here. The hero, free hero and castle dictionaries
		// and dateInfo stay null until ReadFrom or other code assigns them, and the turn methods
		// iterate them.
		lordInfoDictionary = new Dictionary<int, LordInfo>();
	}

	public void RegisterEventListener( EventListener eventListener ) {
		this.eventListener = eventListener;
	}

	public void AddLord( LordInfo lordInfo ) {
		// A lord whose identifier is already present is ignored, so the first registration wins.
		if( !lordInfoDictionary.KeysToList().Contains(lordInfo.identifier) ) {
			lordInfoDictionary.Add(lordInfo.identifier, lordInfo);
		}
	}

	public void RemoveLord(int lordIdentifier) {
		List<LordInfo> infoList = lordInfoDictionary.ValuesToList();
		// Every lord, including the one being removed, first drops its politics info about that
		// lord, so no stale relations remain. An identifier that is not registered only does this
		// step.
		foreach( var each in infoList ) each.RemovePoliticsInfo(lordIdentifier);

		if( lordInfoDictionary.ContainsKey(lordIdentifier) ) lordInfoDictionary.Remove(lordIdentifier);
	}

	public string MessageWhenAlliedBetweenAI( int lordIdentifier , int lordTargetIdentifier ) {
		// GetLordInfo returns null for an unknown identifier, which makes this throw
		// NullReferenceException.
		return GetLordInfo(lordIdentifier).GetHeroInfo().name + "\n" + "has made alliance with" + "\n" + GetLordInfo(lordTargetIdentifier).GetHeroInfo().name +"!";
	}
	public int NationFlagIdentifier( CastleInfo castleInfo ) {
		return castleInfo.GetLord().NationFlagIdentifier();
	}

	public void SetHeroActionAvailableThisTurn(bool actionAvailableThisTurn, List<int> heroIdentifierList ) {
		foreach( int heroIdentifier in heroIdentifierList ) {
			// An identifier missing from heroInfoDictionary throws KeyNotFoundException, and
			// heroes earlier in the list stay changed.
			heroInfoDictionary[heroIdentifier].actionAvailableThisTurn = actionAvailableThisTurn; 
		}
	}


	public List<HeroInfo> CreateHeroInfoList( List<int> heroIdentifierList ) {
		List<HeroInfo> result = new List<HeroInfo>();
		foreach( int heroIdentifier in heroIdentifierList ) {
			result.Add(heroInfoDictionary[heroIdentifier]);
		}
		return result;
	}

	public LordInfo GetLordInfo( int lordIdentifier ) {
		if( lordInfoDictionary.ContainsKey(lordIdentifier) ) return lordInfoDictionary[lordIdentifier];
		return null;
	}

	public List<LordInfo> CreateLordInfoList() {
		return lordInfoDictionary.ValuesToList();
	}

	/// <summary>
	/// The date advances before anything else, so castle, hero and lord updates all see the new
	/// month.
	/// </summary>
	public void PreProcessOfTurn() {
		this.dateInfo.Update();

		UpdateCastle();
		UpdateHero();

		// Each free hero moves to a random castle linked to the castle it is in now.
		UpdateFreeHero();
		UpdateLord();
	}

	public void PostProcessOfTurn() {
		PostProcessCastleRandomEvent();
	}

	private void PostProcessCastleRandomEvent() {
		
		// Every castle finishes its own events first. Then exactly one event is drawn for the
		// whole game per turn.
		foreach( var each in this.castleInfoDictionary.ValuesToList() ) {
			each.CastleEventPostProcessOfTurn();
		}

		var castleEvent = CastleEventGenerator.Instance.CreateEvent();
		if( castleEvent.eventIdentifier != CastleEventGenerator.Event.None ) {
			if( eventListener != null ) eventListener.GameInfo_Event_RandomEventOccured(this,castleEvent);
		}
	}

	public void InitializeLordPolicyByGameInfoAISettingByPlayer() {
		foreach( var each in lordInfoDictionary.ValuesToList() ) {
			each.InitializePolicyByGameInfoAISettingByPlayer();
		}
	}

	public void InitializeFreeHeroInfo() {
		// The dictionary is rebuilt from scratch, so any previous placement of free heroes is
		// discarded.
		this.freeHeroInfoDictionary = new Dictionary<int, FreeHeroInfo>();

		foreach( var each in heroInfoDictionary ) {

			if( each.Value.state == HeroInfo.State.Free ) {
				var freeHeroInfo = new FreeHeroInfo();
				// Each hero in the Free state is placed at a castle picked at random from all
				// castles, owned or not.
				freeHeroInfo.castleIdentifier = castleInfoDictionary.ValuesToList().GetRandomItem().identifier;
				freeHeroInfo.heroInfo = each.Value;

				this.freeHeroInfoDictionary.Add(freeHeroInfo.heroInfo.identifier,freeHeroInfo);
			}

		}
	}

	private void UpdateLord() {
		foreach( KeyValuePair<int,LordInfo> each in lordInfoDictionary ) {
			LordInfo lordInfo = each.Value;
			lordInfo.Update();
		}
	}

	public void ResetInfoForNewScenario() {
		// Lord policies are reset from the AI settings first, then castle action points, then
		// every hero is marked able to act.
		InitializeLordPolicyByGameInfoAISettingByPlayer();
		ResetCastlesActionPoint();
		ResetHeroActionAvailable();
	}

	public void ResetCastlesActionPoint() {
		foreach( KeyValuePair<int,CastleInfo> each in castleInfoDictionary ) {
			CastleInfo castleInfo = each.Value;
			castleInfo.ResetActionPoint();
		}
	}

	public void ResetHeroActionAvailable() {
		foreach( KeyValuePair<int,HeroInfo> each in heroInfoDictionary ) {
			HeroInfo heroInfo = each.Value;
			heroInfo.PrepareForNewTurn();
		}
	}

	private void UpdateCastle() {
		foreach( KeyValuePair<int,CastleInfo> each in castleInfoDictionary ) {
			CastleInfo castleInfo = each.Value;
			castleInfo.Update();
		}
	}

	private void UpdateHero() {
		// The per-turn hero update only marks every hero as able to act again.
		ResetHeroActionAvailable();
	}

	public List<HeroInfo> CreateHeroInfoList() {
		return heroInfoDictionary.ValuesToList();
	}

	public List<int> CreateLordIdentifierList() {
		return lordInfoDictionary.KeysToList();
	}

	public List<int> CreateEnemyLordIdentifierListOf( int lordIdentifier ) {
		List<int> lordIdentifierList = CreateLordIdentifierList();
		// An identifier that is not registered removes nothing, so the result is every lord.
		lordIdentifierList.Remove(lordIdentifier);
		return lordIdentifierList;
	}

	public bool GameFinished() {
		// The game ends when the player holds no castle or every castle. For example, with 12
		// castles the game ends at 0 or 12 player castles, and continues at 5.
		if( CreateCastleListOfPlayer().Count == 0 || CreateCastleListOfPlayer().Count == castleInfoDictionary.Count ) return true;
		return false;
	}

	public CastleInfo GetCastle( int castleIdentifier ){
		// An unknown identifier throws KeyNotFoundException, unlike the name overload, which
		// returns null.
		return castleInfoDictionary[castleIdentifier];
	}

	public CastleInfo GetCastle( string castleName ) {
		// This is a linear scan that returns the first castle whose name matches, or null if none
		// does.
		foreach( var each in castleInfoDictionary.ValuesToList() ) {
			if(each.baseInfo.name == castleName) return each;
		}
		return null;
	}

	public List<CastleInfo> CreateCastleList( List<int> castleIdentifierList ) {
		List<CastleInfo> result = new List<CastleInfo>();
		foreach( int castleIdentifier in castleIdentifierList ) {
			result.Add(castleInfoDictionary[castleIdentifier]);
		}
		return result;
	}

	/// <summary>
	/// Passing false returns the castles that belong to no kingdom.
	/// </summary>
	public List<CastleInfo> CreateCastleListBelongToKingdom( bool belongToAnyKingdom ) {
		List<CastleInfo> result = new List<CastleInfo>();
		foreach( KeyValuePair<int,CastleInfo> each in castleInfoDictionary ) {
			CastleInfo castleInfo = each.Value;
			if( castleInfo.BelongToAnyKingdom() == belongToAnyKingdom ) result.Add(castleInfo);
		}
		return result;
	}

	public List<CastleInfo> CreateCastleListWithLord( int lordIdentifier ) {
		List<CastleInfo> resultList = new List<CastleInfo>();

		foreach( KeyValuePair<int,CastleInfo> each in castleInfoDictionary ) {
			CastleInfo castleInfo = each.Value;
			if( castleInfo.heroLordIdentifier == lordIdentifier ) resultList.Add(castleInfo);
		}
		return resultList;
	}

	public List<CastleInfo> CreateCastleListOfPlayer() {
		return CreateCastleListWithLord(playerLordIdentifier);
	}


	public CastleInfo CapitalOfPlayerKingdom() {
		return CapitalOfKingdom(playerLordIdentifier);
	}

	/// <summary>
	/// The capital is the lord's own castle whose hero dictionary contains the lord's identifier,
	/// that is, the castle where the lord hero is stationed. It returns null if the lord holds no
	/// such castle.
	/// </summary>
	public CastleInfo CapitalOfKingdom( int lordIdentifier ) {
		List<CastleInfo> castleInfoList = CreateCastleListWithLord(lordIdentifier);
		foreach( CastleInfo each in castleInfoList ) {
			if( each.heroInfoDictionary.ContainsKey(lordIdentifier) ) return each;
		}
		return null;
	}

	public int CastleCountWithLord( int lordIdentifier ) {
		return CreateCastleListWithLord(lordIdentifier).Count;
	}

	/// <summary>
	/// Several free heroes in one castle still add that castle once.
	/// </summary>
	public List<CastleInfo> CreateCastlesWithFreeHeroes()		{
		List<CastleInfo> castleInfoList = new List<CastleInfo>();
		foreach( FreeHeroInfo each in CreateFreeHeroInfoList() ) {
			var castleInfo = castleInfoDictionary[each.castleIdentifier];
			castleInfoList.AddIfDoesNotContain(castleInfo);
		}

		return castleInfoList;
	}


	public void RemoveFreeHeroInfo( int heroIdentifier ) {
		// Removing an identifier that is not present does nothing.
		freeHeroInfoDictionary.Remove(heroIdentifier);  
	}

	public FreeHeroInfo GetFreeHeroInfo( int heroIdentifier ) {
		// Throws KeyNotFoundException for a hero that is not free.
		return freeHeroInfoDictionary[heroIdentifier];
	}

	private void UpdateFreeHero() {
		// Only castleIdentifier changes, never a key, so the dictionary can be enumerated while
		// each hero moves.
		foreach( var each in this.freeHeroInfoDictionary ) {
			each.Value.MoveToLinkedCastle();
		}
	}

	public List<FreeHeroInfo> CreateFreeHeroInfoList() {
		return this.freeHeroInfoDictionary.ValuesToList();
	}

	public List<FreeHeroInfo> CreateFreeHeroInfoList( CastleInfo castleInfo ) {
		List<FreeHeroInfo> resultList = new List<FreeHeroInfo>();
		foreach( var each in this.CreateFreeHeroInfoList() ) {
			if( each.castleIdentifier != castleInfo.identifier ) continue;
			resultList.Add(each);
		}
		return resultList;
	}

	public List<FreeHeroInfo> CreateScoutPossibleFreeHeroList( int lordIdentifier ) {
		List<FreeHeroInfo> resultList = new List<FreeHeroInfo>();
		List<CastleInfo> castleInfoList = CreateScoutPossibleFreeHeroExistingCastleList(lordIdentifier);
		foreach( var each in castleInfoList ) {
			// Gathers the free heroes of every castle the lord can scout into one list.
			resultList.Add(each.CreateFreeHeroList());
		}
		return resultList;
	}
	public List<CastleInfo> CreateScoutPossibleFreeHeroExistingCastleList( int lordIdentifier ) {
		// The candidate castles are the lord's own castles plus the unowned castles linked to
		// them. Of these, only castles with at least one free hero are kept, own castles first and
		// without duplicates. An unknown lord throws NullReferenceException.
		List<CastleInfo> castleInfoListOfLord = GetLordInfo(lordIdentifier).CreateCastleInfoList();

		List<CastleInfo> linkedCastleInfoList = new List<CastleInfo>();
		List<CastleInfo> resultList = new List<CastleInfo>();

		foreach( var each in castleInfoListOfLord ) {
			foreach( var linkedCastleInfo in each.linkedCastleInfoList ) {
				// Castles held by any kingdom, the lord's own or another's, are skipped here; the
				// lord's own castles are checked separately in the next loop.
				if( linkedCastleInfo.BelongToAnyKingdom() ) continue;
				linkedCastleInfoList.AddIfDoesNotContain(linkedCastleInfo);
			}
		}

		foreach( var each in castleInfoListOfLord ) {
			if( each.CreateFreeHeroList().Count > 0 ) resultList.AddIfDoesNotContain(each);
		}

		foreach( var each in linkedCastleInfoList ) {
			if( each.CreateFreeHeroList().Count > 0 ) resultList.AddIfDoesNotContain(each);
		}

		return resultList;
	}




	// IXMemoryStream
	static int SaveVersion = 1;
	/// <summary>
	/// ReadFrom mirrors this exact sequence: settings as integers, then hero, free hero, castle and
	/// lord lists, then the date. Any change must be made in both methods.
	/// </summary>
	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write( SaveVersion );

		memoryStream.Write( this.scenarioIdentifier );
		memoryStream.Write( this.playerLordIdentifier );
		memoryStream.Write( (int)this.aiAggression );
		memoryStream.Write( (int)this.resourceAmountPlayer );
		memoryStream.Write( (int)this.resourceAmountEnemy );
		memoryStream.Write( (int)this.disasterFrequency );
		memoryStream.Write( (int)this.disasterOccurrentProbabilityOfCastle );
		memoryStream.Write( this.actionPointOfPlayerKingdom );
		memoryStream.Write( this.actionPointOfEnemyKingdom );

		memoryStream.Write( (int)this.populationGrowth );
		memoryStream.Write( (int)this.effectOfDevelopmentCommand );
		memoryStream.Write( (int)this.gettingFoodByHunt );
		memoryStream.Write( (int)this.foodPrice );

		memoryStream.Write( (int)this.castleWallAttackPower );
		memoryStream.Write( (int)this.castleWallCost );

		memoryStream.Write( (int)this.foodConsumptionOfArmy );
		memoryStream.Write( (int)this.militaryRecruitAmount );
		memoryStream.Write( (int)this.militaryRecruitCost );
		memoryStream.Write( (int)this.effectOfTrain );


		memoryStream.Write<HeroInfo>( heroInfoDictionary.ValuesToList() );
		memoryStream.Write<FreeHeroInfo>( this.freeHeroInfoDictionary.ValuesToList() );

		memoryStream.Write<CastleInfo>( castleInfoDictionary.ValuesToList() );
		memoryStream.Write<LordInfo>( lordInfoDictionary.ValuesToList() );

		memoryStream.Write( this.dateInfo );
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		int saveVersion = memoryStream.ReadInt();

		this.scenarioIdentifier = memoryStream.ReadInt();
		this.playerLordIdentifier = memoryStream.ReadInt();
		this.aiAggression = (AIAggression)memoryStream.ReadInt();
		this.resourceAmountPlayer = (ResourceAmount) memoryStream.ReadInt();
		this.resourceAmountEnemy = (ResourceAmount) memoryStream.ReadInt();
		this.disasterFrequency = (DisasterFrequency) memoryStream.ReadInt();
		this.disasterOccurrentProbabilityOfCastle = (DisasterOccurrenceProbability) memoryStream.ReadInt();
		this.actionPointOfPlayerKingdom = memoryStream.ReadInt();
		this.actionPointOfEnemyKingdom = memoryStream.ReadInt();

		this.populationGrowth = (PopulationGrowth)memoryStream.ReadInt();
		this.effectOfDevelopmentCommand = (EffectDevelopmentCommand)memoryStream.ReadInt();
		this.gettingFoodByHunt = (GettingFoodByHunt)memoryStream.ReadInt();
		this.foodPrice = (FoodPrice) memoryStream.ReadInt();
		this.castleWallAttackPower = (CastleWallAttackPower) memoryStream.ReadInt();
		this.castleWallCost = (CastleWallCost) memoryStream.ReadInt();

		this.foodConsumptionOfArmy = (FoodConsumptionOfArmy) memoryStream.ReadInt();
		this.militaryRecruitAmount = (MilitaryRecruitAmount)memoryStream.ReadInt();
		this.militaryRecruitCost = (MilitaryRecruitCost)memoryStream.ReadInt();
		this.effectOfTrain = (EffectTrain)memoryStream.ReadInt();

		// The hero dictionary is assigned before free heroes are read, because
		// FreeHeroInfo.ReadFrom resolves each hero by identifier through
		// GameSaveSlot.CurrentLoadingGameInfo.
		this.heroInfoDictionary = HeroInfo.CreateDictionary( memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<HeroInfo>() );
		this.freeHeroInfoDictionary = FreeHeroInfo.CreateDictionary( memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<FreeHeroInfo>() );
		this.castleInfoDictionary = CastleInfo.CreateDictionary( memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<CastleInfo>() );
		this.lordInfoDictionary = LordInfo.CreateDictionary( memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<LordInfo>() );
		// DateInfo is created here, because WriteTo writes only its fields with no marker in front
		// of them.
		this.dateInfo = new DateInfo();
		this.dateInfo.ReadFrom(memoryStream);
	}
}
