/*
 * Models one castle on the strategy map: its lord and ruler, the heroes and armies stationed
 * there, its economy in ParameterInfo, any random event in progress, and the AI that picks its
 * actions. Each month Update resets action points and then grows population, recruits, income and
 * walls, while events start with SetCastleEvent and are advanced or ended once per turn by
 * CastleEventPostProcessOfTurn. An AI turn starts with AI_PreProcessOfTurn, which clears the
 * per-turn command and support histories, after which AI_GetActionCommand hands back one
 * AI_ActionCommand per call until it returns null. Neighbor and path queries need
 * InitializeLinkedCastleData and InitializePathToOtherCastlesData to have run first. Ownership and
 * hero changes are reported to one registered EventListener, and game settings are read from
 * MapController.Current.gameInfo throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Serves as a path-finding node through IXAStarNode_LinkedNodeList, which exposes the same
/// neighbors as linkedCastleInfoList, and as a save object through WriteTo and ReadFrom.
/// </summary>
public class CastleInfo
	: IXAStarNode, IXMemoryStream
{
	/// <summary>
	/// Callbacks this class fires on rule changes, hero movement, lord changes, scouting and random
	/// events; each castle holds only one listener.
	/// </summary>
	public interface EventListener
	{
		void CastleInfo_Event_RuledByPlayer();
		void CastleInfo_Event_RuledByAI();
		void CastleInfo_Event_HeroMovedOut(int heroIdentifier);
		void CastleInfo_Event_HeroMovedIn(int heroIdentifier);
		void CastleInfo_Event_LordChanged();
		void CastleInfo_Event_HeroScouted(int heroIdentifier);
		void CastleInfo_Event_RandomEventOccured(CastleEventGenerator.Event eventType);
		void CastleInfo_Event_RandomEventDisappeared();
	}
	
	/// <summary>
	/// Several mutators (SetRuleByPlayer, SetRuleByAI, SetCastleEvent, MoveHeroTo, ScoutFreeHero,
	/// CapturedByEnemy and event expiry) call this directly, so a listener must be registered
	/// before any of them run.
	/// </summary>
	EventListener eventListener = null;
	
	/// <summary>
	/// Replaces any listener registered earlier; there is no list of listeners.
	/// </summary>
	public void RegisterEventListener(EventListener eventListener)
	{
		this.eventListener = eventListener;
	}
	
	/// <summary>
	/// Casting through object lets this compile for any T; a listener that is not a T throws
	/// InvalidCastException at run time.
	/// </summary>
	public T GetEventListenerAs<T>()
	{
		return (T)(object)eventListener;
	}
	
	/// <summary>
	/// Exchanges the selected groups of state between two castles and leaves identifier, baseInfo,
	/// events, action points and the other parameters in place.
	/// </summary>
	public static void Swap(CastleInfo castleInfoA, CastleInfo castleInfoB, bool swapHero, bool swapArmy, bool swapResource)
	{
		if(swapHero)
		{
			int heroLordIdentifier = castleInfoA.heroLordIdentifier;
			int heroRulerIdentifier = castleInfoA.heroRulerIdentifier;
			bool delegation = castleInfoA.delegation;
			// The dictionary references trade places, so the HeroInfo objects move with their
			// dictionaries rather than being copied one by one.
			Dictionary<int, HeroInfo> heroInfoDictionary = castleInfoA.heroInfoDictionary;
			
			castleInfoA.heroLordIdentifier = castleInfoB.heroLordIdentifier;
			castleInfoB.heroLordIdentifier = heroLordIdentifier;
			castleInfoA.heroRulerIdentifier = castleInfoB.heroRulerIdentifier;
			castleInfoB.heroRulerIdentifier = heroRulerIdentifier;
			castleInfoA.delegation = castleInfoB.delegation;
			castleInfoB.delegation = delegation;
			castleInfoA.heroInfoDictionary = castleInfoB.heroInfoDictionary;
			castleInfoB.heroInfoDictionary = heroInfoDictionary;
		}
		
		if(swapArmy)
		{
			List<ArmyInfo> armyInfoList = castleInfoA.armyInfoList;
			
			castleInfoA.armyInfoList = castleInfoB.armyInfoList;
			castleInfoB.armyInfoList = armyInfoList;
		}
		
		if(swapResource)
		{
			// Only gold and food are exchanged; population, loyalty, farm, market and walls stay
			// with their castle.
			int gold = castleInfoA.parameterInfo.gold;
			int food = castleInfoA.parameterInfo.food;
			
			castleInfoA.parameterInfo.gold = castleInfoB.parameterInfo.gold;
			castleInfoB.parameterInfo.gold = gold;
			castleInfoA.parameterInfo.food = castleInfoB.parameterInfo.food;
			castleInfoB.parameterInfo.food = food;
		}
	}

	
	/// <summary>
	/// Written first by WriteTo; ReadFrom reads it back only to keep the stream position aligned.
	/// </summary>
	private static int SaveVersion = 1;
	
	public	CastleInfo				()
	{	}
	
	/// <summary>
	/// Numeric economy of a castle, changed directly by CastleInfo methods: farm and market are
	/// capped at BuildValueMax (500) by BuildFarm and BuildMarket, and loyalty is capped at
	/// LoyaltyMax (100) by HoldFestival and floored at 0 by RecruitSoldiers.
	/// </summary>
	public class ParameterInfo
		: IXMemoryStream
	{
		public	ParameterInfo	()
		{	}
		
		public	int population = 0;
		public	int recruit = 0;
		public	int gold = 0;
		public	int food = 0;
		public	int loyalty = 0;
		public	int farm = 0;
		public	int market = 0;
		public	int castleWall = 0;
		
		private static int SaveVersion = 1;
		
		/// <summary>
		/// The eight values must stay in exactly the order ReadFrom reads them, after the
		/// SaveVersion value.
		/// </summary>
		public void WriteTo(XMemoryStream memoryStream)
		{
			memoryStream.Write(SaveVersion);
			
			memoryStream.Write(population);
			memoryStream.Write(recruit);
			memoryStream.Write(gold);
			memoryStream.Write(food);
			memoryStream.Write(loyalty);
			memoryStream.Write(farm);
			memoryStream.Write(market);
			memoryStream.Write(castleWall);
		}
		public void ReadFrom(XMemoryStream memoryStream)
		{
			// Read only to advance past the value WriteTo put first; the fields are read in the
			// same order regardless.
			int saveVersion = memoryStream.ReadInt();
			
			population = memoryStream.ReadInt();
			recruit = memoryStream.ReadInt();
			gold = memoryStream.ReadInt();
			food = memoryStream.ReadInt();
			loyalty = memoryStream.ReadInt();
			farm = memoryStream.ReadInt();
			market = memoryStream.ReadInt();
			castleWall = memoryStream.ReadInt();
		}
	}
	
	/// <summary>
	/// Static layout data for a castle; ReadFrom takes it from ScriptCityBase by identifier instead
	/// of from the save stream, and linkedCastleIdentifierList is what InitializeLinkedCastleData
	/// turns into neighbor castles.
	/// </summary>
	public class BaseInfo
	{
		public	BaseInfo					()
		{	}
		
		public int identifier;
		public string name;
		public ScriptDefinition.THEKING_CITY_CASTLE_SIZE sizeCastle;
		public List<int> linkedCastleIdentifierList;
		
		public int display_x;
		public int display_y;
	}
	
	/// <summary>
	/// Key used in the game's castle dictionary, in CreateDictionary and in other castles'
	/// pathToOtherCastleDictionary.
	/// </summary>
	public int identifier;
	
	/// <summary>
	/// Zero means the castle belongs to no kingdom, as BelongToAnyKingdom tests; castles with equal
	/// values count as one kingdom in BelongToSameKingdom.
	/// </summary>
	public int heroLordIdentifier;
	/// <summary>
	/// Set by UpdateRuler: the lord when the lord hero is present, else a random hero here, else
	/// HeroIdentifierNone.
	/// </summary>
	public int heroRulerIdentifier;
	
	public BaseInfo                             	baseInfo = null;

	/// <summary>
	/// GetArmyInfo reads index 0 of the entries of a given type, so Merge, Extract and
	/// RecruitSoldiers need an entry here for each type they touch.
	/// </summary>
	public List<ArmyInfo>							armyInfoList = null;
	/// <summary>
	/// Heroes stationed in this castle, keyed by hero identifier; MoveHeroTo, Merge and
	/// ScoutFreeHero add with Dictionary.Add, which throws on a hero already present.
	/// </summary>
	public Dictionary<int, HeroInfo>				heroInfoDictionary = null;

	/// <summary>
	/// True when a castle is run by the AI; RuledByPlayer needs the castle to be player-owned and
	/// this flag false.
	/// </summary>
	public bool										delegation;
	/// <summary>
	/// Refilled by ResetActionPoint from InitialActionPoint; CanDoAction reports whether any
	/// remain.
	/// </summary>
	public int										actionPoint;

	/// <summary>
	/// Current random event and how many turns it has lasted; None means no event, and
	/// CastleEventPostProcessOfTurn only advances when it is not None.
	/// </summary>
	public CastleEventGenerator.Event   			eventType = CastleEventGenerator.Event.None;
	public int										eventTurn;
	public ParameterInfo							parameterInfo = null;



	/// <summary>
	/// A nonzero lord identifier is the only test, so an unowned castle has lord 0.
	/// </summary>
	public bool										BelongToAnyKingdom			()
	{
		if(this.heroLordIdentifier != 0)
		{
			return true;
		}
		
		return false;
	}

	public bool                                 	HasRuler                    ()
	{
		if(this.heroRulerIdentifier != 0)
		{
			return true;
		}
		
		return false;
	}


	/// <summary>
	/// Stronger than BelongToAnyKingdom: the lord hero must actually be in this castle's hero
	/// dictionary, which UpdateRuler uses to choose the lord as ruler.
	/// </summary>
	public bool                                 	HasLord                 	()
	{
		if(BelongToAnyKingdom())
		{
			return HasHero(this.heroLordIdentifier);
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares only lord identifiers, so a delegated castle still counts as player-owned;
	/// RuledByPlayer adds the delegation check.
	/// </summary>
	public bool									OwnedByPlayer				()
	{
		if(MapController.Current.gameInfo.playerLordIdentifier == this.heroLordIdentifier)
		{
			return true;
		}
		
		return false;
	}
	
	public bool									CanDoAction					()
	{
		if(this.actionPoint <= 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Based on RuledByPlayer, so a player castle delegated to the AI receives the enemy kingdoms'
	/// action points.
	/// </summary>
	public int									InitialActionPoint			()
	{
		if(RuledByPlayer())
		{
			return MapController.Current.gameInfo.actionPointOfPlayerKingdom;
		}
		
		return MapController.Current.gameInfo.actionPointOfEnemyKingdom;
	}
	
	public void									ResetActionPoint			()
	{
		this.actionPoint = InitialActionPoint();
	}

	/// <summary>
	/// Monthly step; order matters because each growth step reads values the step before changed.
	/// </summary>
	public void									Update						()
	{
		ResetActionPoint();

		UpdatePopulationPerMonth();
		// RecruitGrowthPerMonth calls PopulationGrowthPerMonth again on the already grown
		// population. Example with growth rate 0.03, loyalty 50 and recruit rate 0.3: population
		// 1000 grows by (int)(30*0.5)=15 to 1015, then recruits grow by
		// (int)((int)((int)(1015*0.03)*0.5)*0.3) = (int)(15*0.3) = 4.
		UpdateRecruitPerMonth();

		GetIncomePerMonth(); // must be behind calculation of UpdatePopulationPerMonth

		// Only unowned castles rebuild walls here; see UpdateCastleWallPerMonth.
		UpdateCastleWallPerMonth();
	}
	

	/// <summary>
	/// Two unowned castles both have lord 0 and therefore count as the same kingdom here.
	/// </summary>
	public bool									BelongToSameKingdom			(CastleInfo castleInfo)
	{
		if(this.heroLordIdentifier == castleInfo.heroLordIdentifier)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// False when either side has no lord; otherwise the answer comes from this castle's LordInfo,
	/// so GetLord is only reached for an owned castle.
	/// </summary>
	public bool                                 	IsAlliance              	(int lordIdentifier)
	{
		if(lordIdentifier == HeroInfo.HeroIdentifierNone())
		{
			return false;
		}
		if(this.heroLordIdentifier == HeroInfo.HeroIdentifierNone())
		{
			return false;
		}

		return GetLord().IsAlliance(lordIdentifier);
	}

	public bool                                 	IsAlliance              	(CastleInfo castleInfo)
	{
		return IsAlliance(castleInfo.heroLordIdentifier);
	}


	public LordInfo                             	GetLord                 	()
	{
		return MapController.Current.gameInfo.GetLordInfo(this.heroLordIdentifier);
	}

	/// <summary>
	/// Player-owned and not delegated; a delegated player castle is treated as AI-ruled by
	/// InitialActionPoint, Tax, Harvest and the AI.
	/// </summary>
	public bool									RuledByPlayer				()
	{
		if(!OwnedByPlayer())
		{
			return false;
		}

		if(!this.delegation)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Does nothing, and fires no event, when no hero is stationed here, so a castle without heroes
	/// cannot be switched to player rule.
	/// </summary>
	public void									SetRuleByPlayer				()
	{
		if(heroInfoDictionary.Count > 0)
		{
			this.delegation = false;
			this.eventListener.CastleInfo_Event_RuledByPlayer();
		}
	}
	
	/// <summary>
	/// Unconditional, unlike SetRuleByPlayer; the listener is notified even if the castle was
	/// already delegated.
	/// </summary>
	public void									SetRuleByAI					()
	{
		this.delegation = true;
		this.eventListener.CastleInfo_Event_RuledByAI();
	}
	
	/// <summary>
	/// Null for an unowned castle; otherwise the lookup is done by gameInfo using this castle's
	/// lord.
	/// </summary>
	public CastleInfo							CapitalOfKingdom			()
	{
		if(!BelongToAnyKingdom())
		{
			return null;
		}
		
		return MapController.Current.gameInfo.CapitalOfKingdom(heroLordIdentifier);
	}



	/// <summary>
	/// eventTurn is reset to 0 before applying so the one-time bonuses of Prosperous and
	/// RichHarvest fire; the listener is notified only after the effect is applied.
	/// </summary>
	public void									SetCastleEvent				(CastleEventGenerator.Event eventType)
	{
		this.eventType = eventType;
		this.eventTurn = 0;
		
		CastleEventApplyEffect();

		this.eventListener.CastleInfo_Event_RandomEventOccured(eventType);
	}
	
	/// <summary>
	/// Runs when an event starts and again on each later turn it persists. Epidemic, Revolt, Flood,
	/// Famine and Desertion cut their values by a fresh 1 to 10 percent each time; Prosperous and
	/// RichHarvest pay out only while eventTurn is 0, so their repeated calls add nothing.
	/// </summary>
	void										CastleEventApplyEffect		()
	{
		switch(eventType)
		{
			case CastleEventGenerator.Event.Epidemic:
			{
				// The float Range includes both ends, so reduceRate lies in 0.90 to 0.99; at 0.95
				// a population of 1000 becomes 950 and recruit is cut by the same rate.
				float reduceRate = 1.0f - (UnityEngine.Random.Range(0.01f, 0.1f));
				
				this.parameterInfo.population = (int)(this.parameterInfo.population * reduceRate);
				this.parameterInfo.recruit = (int)(this.parameterInfo.recruit * reduceRate);
			}
			break;
			case CastleEventGenerator.Event.Prosperous:
			{
				if(this.eventTurn == 0)
				{
					// eventType is already Prosperous here, so Tax(true) returns the boosted (base
					// + 100) * 2; a base tax of 20 grants 240 gold once.
					this.parameterInfo.gold += Tax(true);
				}
			}
			break;
			case CastleEventGenerator.Event.RichHarvest:
			{
				if(this.eventTurn == 0)
				{
					// Same pattern as Prosperous: a base harvest of 20 grants (20 + 100) * 2 = 240
					// food once.
					this.parameterInfo.food += Harvest(true);
				}
			}
			break;
			case CastleEventGenerator.Event.Revolt:
			{
				this.parameterInfo.castleWall = (int)(this.parameterInfo.castleWall * (1.0f - UnityEngine.Random.Range(0.01f, 0.1f)));
				// Walls and army each get their own random cut, and the army list is replaced by
				// the list ArmyInfo builds rather than edited in place.
				this.armyInfoList = ArmyInfo.CreateArmyListWithAmountRate(this.armyInfoList, (1.0f - UnityEngine.Random.Range(0.01f, 0.1f)), 0);
			}
			break;
			case CastleEventGenerator.Event.Flood:
			{
				this.parameterInfo.farm = (int)(this.parameterInfo.farm * (1.0f - UnityEngine.Random.Range(0.01f, 0.1f)));
			}
			break;
			case CastleEventGenerator.Event.Famine:
			{
				this.parameterInfo.food = (int)(this.parameterInfo.food * (1.0f - UnityEngine.Random.Range(0.01f, 0.1f)));
			}
			break;
			case CastleEventGenerator.Event.Desertion:
			{
				this.armyInfoList = ArmyInfo.CreateArmyListWithAmountRate(this.armyInfoList, (1.0f - UnityEngine.Random.Range(0.01f, 0.1f)), 0);
			}
			break;
		}
	}

	/// <summary>
	/// Called once per turn. It counts the turn, decides whether the event ends, and either clears
	/// it with a listener call or reapplies its effect for the new turn.
	/// </summary>
	public void									CastleEventPostProcessOfTurn()
	{
		if(this.eventType != CastleEventGenerator.Event.None)
		{
			this.eventTurn++;


			bool stopEffect = false;

			switch(this.eventType)
			{
				case CastleEventGenerator.Event.Revolt:
				// A Revolt ends with probability equal to the loyalty rate; loyalty 80 gives an 80
				// percent chance each turn.
				if(LoyaltyRate () > UnityEngine.Random.Range(0.0f, 1.0f))
				{
					stopEffect = true;
				}
				break;
			}

			if(!stopEffect)
			{
				// The ending chance grows linearly with eventTurn and is certain at MaxTurn; with
				// MaxTurn 4 the chances on turns 1 to 4 are 25, 50, 75 and 100 percent.
				if(this.eventTurn >= CastleEventGenerator.MaxTurn(this.eventType)
				   ||
				   UnityEngine.Random.Range(0.0f, 1.0f) < ((float)this.eventTurn) / ((float)CastleEventGenerator.MaxTurn(this.eventType)))
					{
						stopEffect = true;
					}
			}
			
			if(stopEffect)
			{
				// Resetting eventTurn to 0 as well leaves the castle ready for a fresh
				// SetCastleEvent.
				this.eventType = CastleEventGenerator.Event.None;
				this.eventTurn = 0;
				this.eventListener.CastleInfo_Event_RandomEventDisappeared();
			}
			else
			{
				// eventTurn is at least 1 here, so Prosperous and RichHarvest grant nothing and
				// only the damaging events repeat.
				CastleEventApplyEffect();
			}
		}
	}

	// ### about ai

	private class SupportHistory
	{
		public SupportHistory				()
		{	}

		public enum Type
		{
			Resource,
			Military,
		}

		/// <summary>
		/// One support command issued this turn, recorded by kind and destination castle; the
		/// counts over these records cap support at two per turn and keep one destination from
		/// being helped twice with the same kind.
		/// </summary>
		public Type							type;
		public int							destinationCastleIdentifier;
	}

	/// <summary>
	/// Commands this castle has already returned this turn; AI_GetActionCommand refuses to return
	/// the same command twice, except Military_Fight.
	/// </summary>
	private List<CastleSubCommandButton.Command>			actionCommandHistoryList = null;
	/// <summary>
	/// Null until AI_PreProcessOfTurn or AI_SupportHistory_Initialize runs; the AI_SupportHistory_
	/// helpers read it directly.
	/// </summary>
	private List<SupportHistory>							supportHistoryList = null;

	////////////
	
	public float									highestDanger { get; private set; }

	////////////
	
	public void									AI_PreProcessOfTurn			()
	{
		// Both histories are replaced with empty lists at the start of each AI turn;
		// AI_GetActionCommand and the support selectors read them, so this must run first.
		AI_SupportHistory_Initialize();
		
		this.actionCommandHistoryList = new List<CastleSubCommandButton.Command>();
	}
	
	/// <summary>
	/// Tries each action group at most once per call and returns the first command that is not a
	/// repeat for this turn, or null once every group has been tried.
	/// </summary>
	public AI_ActionCommand						AI_GetActionCommand			()
	{
		List<AI_ActionGroup> groupList = new List<AI_ActionGroup>();
		// Covers the values strictly between None and Max, so any new group must be placed between
		// them and given a case below.
		for(AI_ActionGroup group = AI_ActionGroup.ActionWithPlayer; group < AI_ActionGroup.Max; group++)
		{
			groupList.Add(group);
		}
		while(groupList.Count > 0)
		{
			// The random pick is overridden by priorities: ActionWithPlayer first while it
			// remains, then Attack, BuildArmy and BuildCastleWall, each with a chance scaled by
			// aiAggression.
			AI_ActionGroup group = groupList.GetRandomItem();
			if(groupList.Contains(AI_ActionGroup.ActionWithPlayer))
			{
				group = AI_ActionGroup.ActionWithPlayer;
			}
			else if(groupList.Contains(AI_ActionGroup.Attack) && (((((int)MapController.Current.gameInfo.aiAggression) * 0.2f) > UnityEngine.Random.Range(0.0f, 1.0f))))
			{
				group = AI_ActionGroup.Attack;
			}
			else if(groupList.Contains(AI_ActionGroup.BuildArmy) && (((((int)MapController.Current.gameInfo.aiAggression) * 0.3f) > UnityEngine.Random.Range(0.0f, 1.0f))))
			{
				group = AI_ActionGroup.BuildArmy;
			}
			else if(groupList.Contains(AI_ActionGroup.BuildCastleWall) && (((((int)MapController.Current.gameInfo.aiAggression) * 0.3f) > UnityEngine.Random.Range(0.0f, 1.0f))))
			{
				group = AI_ActionGroup.BuildCastleWall;
			}

			AI_ActionCommand actionCommand = null;

			// The group is removed before it is tried, so one that yields nothing or a repeated
			// command is not tried again in this call.
			groupList.Remove(group);
			
			switch(group)
			{
				case AI_ActionGroup.ActionWithPlayer:
				{
					actionCommand = AI_SelectCommandActionWithPlayer();
				}
				break;
				case AI_ActionGroup.Develop:
				{
					actionCommand = AI_SelectCommandInGroupDevelop();
				}
				break;
				case AI_ActionGroup.Diplomacy:
				{
					// Player-owned castles skip diplomacy even when delegated to the AI.
					if(!OwnedByPlayer())
					{
						actionCommand = AI_SelectCommandInGroupDiplomacy();
					}
				}
				break;
				case AI_ActionGroup.BuildArmy:
				{
					actionCommand = AI_SelectCommandInGroupBuildArmy();
				}
				break;
				case AI_ActionGroup.BuildCastleWall:
				{
					actionCommand = AI_SelectCommandInGroupBuildCastleWall();
				}
				break;
				case AI_ActionGroup.Attack:
				{
					actionCommand = AI_SelectCommandInGroupAttack();
				}
				break;
				case AI_ActionGroup.Support:
				{
					actionCommand = AI_SelectCommandInGroupSupport();
				}
				break;
				case AI_ActionGroup.FoodManagement:
				{
					actionCommand = AI_SelectCommandInGroupFoodManagement();
				}
				break;
				case AI_ActionGroup.HeroManagement:
				{
					actionCommand = AI_SelectCommandInGroupHeroManagement();
				}
				break;
			}
			if(actionCommand != null)
			{
				// A repeated command still uses up its group, so a castle that already built a
				// farm this turn may fall through to another group or get null.
				if(actionCommand.command == CastleSubCommandButton.Command.Military_Fight
				   ||
				   !(this.actionCommandHistoryList.Contains(actionCommand.command)))
				{
					this.actionCommandHistoryList.Add(actionCommand.command);
					return actionCommand;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Only for castles not ruled by the player: when allied with the player's lord and the lord's
	/// politics toward the player decide in TryCancelAlly to break it, the command cancels the
	/// alliance. Null lets AI_GetActionCommand move on.
	/// </summary>
	AI_ActionCommand							AI_SelectCommandActionWithPlayer			()
	{
		if(RuledByPlayer())
		{
			return null;
		}

		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		if(IsAlliance(MapController.Current.gameInfo.playerLordIdentifier))
		{
			if(GetLord().GetPoliticsInfo(MapController.Current.gameInfo.playerLordIdentifier).TryCancelAlly())
			{
				actionCommand.command = CastleSubCommandButton.Command.Diplomacy_CancelAlly;
				
				return actionCommand;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Tries farm, market and festival in random order and returns the first whose value is below
	/// its cap; costs are random and cut down to the gold on hand, and the commander may be
	/// HeroIdentifierNone when no hero can act.
	/// </summary>
	AI_ActionCommand                            AI_SelectCommandInGroupDevelop              ()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleSubCommandButton.Command> group = new List<CastleSubCommandButton.Command>();
		
		group.Add(CastleSubCommandButton.Command.Castle_BuildFarm);
		group.Add(CastleSubCommandButton.Command.Castle_BuildMarket);
		group.Add(CastleSubCommandButton.Command.Castle_HoldFestival);
		
		while(group.Count > 0)
		{
			CastleSubCommandButton.Command command = group.GetRandomItem();
			
			group.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Castle_BuildFarm:
				{
					if(this.parameterInfo.farm < BuildValueMax())
					{
						// The integer Range excludes its upper bound, so farm cost is 0 to 49,
						// while festival, wall and training add 1 to reach 50. With 30 gold a roll
						// of 42 is cut to 30.
						int cost = UnityEngine.Random.Range(0, BuildFarmMaxCost());
						int commanderIdentifier = HeroIdentifierActionPossibleRandom();
						
						if(cost > this.parameterInfo.gold)
						{
							cost = this.parameterInfo.gold;
						}
						
						actionCommand.command = CastleSubCommandButton.Command.Castle_BuildFarm;
						actionCommand.parameters = new object[]{cost, commanderIdentifier};
						
						return actionCommand;
					}
				}
				break;
				case CastleSubCommandButton.Command.Castle_BuildMarket:
				{
					if(this.parameterInfo.market < BuildValueMax())
					{
						int cost = UnityEngine.Random.Range(0, BuildMarketMaxCost());
						int commanderIdentifier = HeroIdentifierActionPossibleRandom();
						
						if(cost > this.parameterInfo.gold)
						{
							cost = this.parameterInfo.gold;
						}
						
						actionCommand.command = CastleSubCommandButton.Command.Castle_BuildMarket;
						actionCommand.parameters = new object[]{cost, commanderIdentifier};
						
						return actionCommand;
					}
				}
				break;
				case CastleSubCommandButton.Command.Castle_HoldFestival:
				{
					if(this.parameterInfo.loyalty < LoyaltyMax())
					{
						int cost = UnityEngine.Random.Range(0, HoldFestivalMaxCost() + 1);
						int commanderIdentifier = HeroIdentifierActionPossibleRandom();
						
						if(cost > this.parameterInfo.gold)
						{
							cost = this.parameterInfo.gold;
						}
						
						actionCommand.command = CastleSubCommandButton.Command.Castle_HoldFestival;
						actionCommand.parameters = new object[]{cost, commanderIdentifier};
						
						return actionCommand;
					}
				}
				break;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Ally tries random targets from the lord's alliance list and returns the first that is not
	/// yet allied and accepts TryAlly; CancelAlly yields nothing here; Gift picks a random target
	/// below maximum friendship.
	/// </summary>
	AI_ActionCommand							AI_SelectCommandInGroupDiplomacy        ()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleSubCommandButton.Command> group = new List<CastleSubCommandButton.Command>();
		
		group.Add(CastleSubCommandButton.Command.Diplomacy_Ally);
		group.Add(CastleSubCommandButton.Command.Diplomacy_CancelAlly);
		group.Add(CastleSubCommandButton.Command.Diplomacy_Gift);
		
		while(group.Count > 0)
		{
			CastleSubCommandButton.Command command = group.GetRandomItem();
			
			group.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Diplomacy_Ally:
				{
					List<int> lordIdentifierList = GetLord().AI_CreateAllianceTargetLordIdentifierList();
					
					while(lordIdentifierList.Count > 0)
					{
						int targetLordIdentifier = lordIdentifierList.GetRandomItem();
						int commanderIdentifier = HeroIdentifierActionPossibleRandom();
						
						lordIdentifierList.Remove(targetLordIdentifier);

						if(GetLord().IsAlliance(targetLordIdentifier))
						{
							continue;
						}
						else if(GetLord().TryAlly(targetLordIdentifier, commanderIdentifier))
						{
							actionCommand.command = CastleSubCommandButton.Command.Diplomacy_Ally;
							// The target is passed as that lord's capital castle, not as a lord
							// identifier, together with the commander.
							actionCommand.parameters = new object[]{MapController.Current.gameInfo.CapitalOfKingdom(targetLordIdentifier), commanderIdentifier};
							
							return actionCommand;
						}
					}
				}
				break;
				case CastleSubCommandButton.Command.Diplomacy_CancelAlly:
				{
				}
				break;
				case CastleSubCommandButton.Command.Diplomacy_Gift:
				{
					List<int> lordIdentifierList = GetLord().AI_CreateAllianceTargetLordIdentifierList();
					
					if(this.parameterInfo.gold == 0)
					{
						// nothing to do.
					}
					else
					{
						while(lordIdentifierList.Count > 0)
						{
							int targetLordIdentifier = lordIdentifierList.GetRandomItem();
							int commanderIdentifier = HeroIdentifierActionPossibleRandom();
							
							// The +1 makes the roll 1 to MaxGift inclusive.
							int gold = UnityEngine.Random.Range(1, LordInfo.MaxGift() + 1);
							
							lordIdentifierList.Remove(targetLordIdentifier);
							
							if(GetLord().GetPoliticsInfo(targetLordIdentifier).friendship >= PoliticsInfo.MaxFriendship())
							{
								continue;
							}

							if(gold > this.parameterInfo.gold)
							{
								gold = this.parameterInfo.gold;
							}
							
							// The gold on hand is nonzero in this branch, so after the cap the
							// gift stays at least 1 and the first target below maximum friendship
							// is chosen.
							if(gold > 0)
							{
								actionCommand.command = CastleSubCommandButton.Command.Diplomacy_Gift;
								actionCommand.parameters = new object[]{MapController.Current.gameInfo.CapitalOfKingdom(targetLordIdentifier), commanderIdentifier, gold};
								
								return actionCommand;
							}
						}
					}
				}
				break;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Recruit spends as much as gold allows on a random type, limited by the recruit pool; Train
	/// runs only when soldiers exist and their average training is below the maximum.
	/// </summary>
	AI_ActionCommand                            AI_SelectCommandInGroupBuildArmy            ()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleSubCommandButton.Command> group = new List<CastleSubCommandButton.Command>();
		
		group.Add(CastleSubCommandButton.Command.Military_Recruit);
		group.Add(CastleSubCommandButton.Command.Military_Train);
		
		while(group.Count > 0)
		{
			CastleSubCommandButton.Command command = group.GetRandomItem();
			
			group.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Military_Recruit:
				{
					if(this.parameterInfo.recruit > 0)
					{
						ArmyInfo.Type type = ArmyInfo.GetTypeRandomly();
						// If gold affords 120 of the chosen type but only 80 recruits are
						// available, 80 are recruited.
						int amount = ArmyInfo.RecruitMaxAmount(type, this.parameterInfo.gold);
						
						if(amount > this.parameterInfo.recruit)
						{
							amount = this.parameterInfo.recruit;
						}
						
						if(amount > 0)
						{
							actionCommand.command = CastleSubCommandButton.Command.Military_Recruit;
							actionCommand.parameters = new object[]{type, amount};
							
							return actionCommand;
						}
					}
				}
				break;
				case CastleSubCommandButton.Command.Military_Train:
				{
					// The average is truncated to int before the comparison, so an average of 99.6
					// against a maximum of 100 still counts as below it.
					if((int)ArmyInfo.AverageTraining(this.armyInfoList) < ArmyInfo.TrainingMaxValue()
					   &&
					   ArmyInfo.TotalAmount(this.armyInfoList) > 0)
					{
						int cost = UnityEngine.Random.Range(0, ArmyInfo.TrainCostMax() + 1);
						int commanderIdentifier = HeroIdentifierActionPossibleRandom();
						
						if(cost > this.parameterInfo.gold)
						{
							cost = this.parameterInfo.gold;
						}
						
						actionCommand.command = CastleSubCommandButton.Command.Military_Train;
						actionCommand.parameters = new object[]{cost, commanderIdentifier};
						
						return actionCommand;
					}
				}
				break;
			}
		}
		
		
		return null;
	}

	/// <summary>
	/// Has only one option and always yields a command once reached, with cost 0 to 50 capped at
	/// gold, so only the repeat check in AI_GetActionCommand can turn it down.
	/// </summary>
	AI_ActionCommand							AI_SelectCommandInGroupBuildCastleWall	()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleSubCommandButton.Command> group = new List<CastleSubCommandButton.Command>();
		
		group.Add(CastleSubCommandButton.Command.Military_BuildCastleWall);
		
		while(group.Count > 0)
		{
			CastleSubCommandButton.Command command = group.GetRandomItem();
			
			group.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Military_BuildCastleWall:
				{
					int commanderIdentifier = HeroIdentifierActionPossibleRandom();
					int cost = UnityEngine.Random.Range(0, BuildCastleWallMaxCost() + 1);

					if(cost > this.parameterInfo.gold)
					{
						cost = this.parameterInfo.gold;
					}
					
					actionCommand.command = CastleSubCommandButton.Command.Military_BuildCastleWall;
					actionCommand.parameters = new object[]{cost, commanderIdentifier};
					
					return actionCommand;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Attacks only when not in danger, when a target exists (an empty neighbor or a neighbor of an
	/// attack-target lord), and when food covers a battle.
	/// </summary>
	AI_ActionCommand							AI_SelectCommandInGroupAttack				()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		if(!AI_InDanger() && AI_PreparingAttack() && !AI_NeedMoreFood())
		{
			List<CastleInfo> castleInfoListSortedBySuccessRatio = AI_CreateAttackSuccessRatioToLinkedCastleInfoListSorted();

			CastleInfo castleInfoTarget = castleInfoListSortedBySuccessRatio.FirstItem();

			while(castleInfoListSortedBySuccessRatio.Count > 0)
			{
				castleInfoTarget = castleInfoListSortedBySuccessRatio.FirstItem();

				castleInfoListSortedBySuccessRatio.RemoveFirstItem();

				// The list is sorted by descending success ratio, so the first ratio below 1 ends
				// the search; every later candidate is weaker.
				if(this.AI_AttackSuccessRatio(castleInfoTarget) < 1.0f)
				{
					break;
				}
				
				// Unowned castles are always valid targets; owned ones only when their lord is on
				// this lord's attack target list.
				if(!castleInfoTarget.BelongToAnyKingdom()
				   ||
				   GetLord().AI_CreateAttackTargetLordIdentifierList().Contains(castleInfoTarget.heroLordIdentifier))
				{
					actionCommand.command = CastleSubCommandButton.Command.Military_Fight;
					actionCommand.parameters = new object[]{castleInfoTarget};
					
					return actionCommand;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Limits each castle to two support commands per turn across both kinds; the three need lists
	/// come from the lord and are computed once per call.
	/// </summary>
	AI_ActionCommand							AI_SelectCommandInGroupSupport				()
	{
		if(AI_SupportHistory_Count() >= 2)
		{
			return null;
		}
		
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleInfo> needResourceSupportCastleList = GetLord().AI_CreateNeedResourceSupportCastleInfoListOfKingdom();
		List<CastleInfo> needArmySupportToDefenseCastleList = GetLord().AI_CreateNeedArmySupportToDefenseCastleInfoListOfKingdom();
		List<CastleInfo> needArmySupportToAttackCastleList = GetLord().AI_CreateNeedArmySupportToAttackCastleInfoListOfKingdom();
		
		List<CastleSubCommandButton.Command> commandGroup = new List<CastleSubCommandButton.Command>();
		
		commandGroup.Add(CastleSubCommandButton.Command.Resource_Send);
		commandGroup.Add(CastleSubCommandButton.Command.Military_Move);
		
		while(commandGroup.Count > 0)
		{
			CastleSubCommandButton.Command command = commandGroup.GetRandomItem();
			
			commandGroup.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Resource_Send:
				{
					// Resources are not sent when this castle itself needs them, has neither gold
					// nor food, or has already sent resources twice this turn.
					if(needResourceSupportCastleList.Contains(this))
					{
					}
					else if(this.parameterInfo.gold == 0 && this.parameterInfo.food == 0)
					{
					}
					else if(AI_SupportHistory_Count(SupportHistory.Type.Resource) >= 2)
					{
						// skip
					}
					else
					{
						// check range

						List<CastleInfo> castleCandidatesList = needResourceSupportCastleList;

						int range = 2;

						// The candidates are first narrowed to those within a path length of 1000
						// of this castle.
						castleCandidatesList = MapPathFinder.Current.CreateCastleListWithinPathLength(this, castleCandidatesList, 1000, true, 0.1f);

						while(castleCandidatesList.Count > 0)
						{
							// Candidates are taken in rings starting at range 2 and growing by one
							// per pass, so nearer castles are chosen before distant ones.
							List<CastleInfo> castleCandidatesSameRangeList = MapPathFinder.Current.CreateCastleListWithinPathLength(this, castleCandidatesList, range, true, 0.1f);

							range++;

							castleCandidatesList.Remove(castleCandidatesSameRangeList);

							while(castleCandidatesSameRangeList.Count > 0)
							{
								CastleInfo castleDestination = castleCandidatesSameRangeList.GetRandomItem();

								castleCandidatesSameRangeList.Remove(castleDestination);

								if(AI_SupportHistory_Count(castleDestination.identifier, SupportHistory.Type.Resource) > 0)
								{
									// skip
									continue;
								}
								
								int foodAmount = 0;
								int goldAmount = 0;
								
								// Rerolls until something is sent; this ends because gold or food
								// is nonzero here. With 0 gold and 50 food, gold always rolls 0
								// and food rerolls until it is 1 to 50.
								do
								{
									foodAmount = UnityEngine.Random.Range(0, this.parameterInfo.food + 1);
									goldAmount = UnityEngine.Random.Range(0, this.parameterInfo.gold + 1);
								}while(foodAmount == 0 && goldAmount == 0);
								
								// Recorded before returning so the same destination is skipped by
								// later resource support this turn.
								AI_SupportHistory_Add(castleDestination.identifier, SupportHistory.Type.Resource);

								actionCommand = new AI_ActionCommand();
								
								actionCommand.command = CastleSubCommandButton.Command.Resource_Send;
								// Order is destination, food, gold, while SendResource takes gold
								// before food, so whoever runs this command must swap the last
								// two.
								actionCommand.parameters = new object[]{castleDestination, foodAmount, goldAmount};
								
								return actionCommand;
							}
						}
					}
				}
				break;
				case CastleSubCommandButton.Command.Military_Move:
				{
					// Inside the switch, continue moves straight to the next command option.
					if(ArmyAmount() == 0)
					{
						continue;
					}
	
					// Armies stay home when this castle needs defense itself, is preparing its own
					// attack, or has already sent armies twice this turn.
					if(needArmySupportToDefenseCastleList.Contains(this))
					{
						// skip
						break;
					}
					else if(AI_PreparingAttack())
					{
						// skip
						break;
					}
					else if(AI_SupportHistory_Count(SupportHistory.Type.Military) >= 2)
					{
						// skip
						break;
					}
					else if(needArmySupportToDefenseCastleList.Count > 0 && UnityEngine.Random.Range(0, 100) < 50)
					{
						// check local

						actionCommand = AI_CreateArmySupportCommand(needArmySupportToDefenseCastleList);

						if(actionCommand != null)
						{
							return actionCommand;
						}
					}

					{
						// check remote

						if(needArmySupportToAttackCastleList.Count > 0)
						{
							actionCommand = AI_CreateArmySupportCommand(needArmySupportToAttackCastleList);
							
							if(actionCommand != null)
							{
								return actionCommand;
							}
						}
					}
				}
				break;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Same ring search as resource support, but a destination is used only if FindPath returns a
	/// path and the random army to send is not empty; the history entry is added only then.
	/// </summary>
	AI_ActionCommand							AI_CreateArmySupportCommand					(List<CastleInfo> castleCandidatesList)
	{
		int range = 2;
		
		castleCandidatesList = MapPathFinder.Current.CreateCastleListWithinPathLength(this, castleCandidatesList, 1000, true, 0.1f);
		
		while(castleCandidatesList.Count > 0)
		{
			List<CastleInfo> castleCandidatesSameRangeList = MapPathFinder.Current.CreateCastleListWithinPathLength(this, castleCandidatesList, range, true, 0.1f);
			
			range++;
			
			castleCandidatesList.Remove(castleCandidatesSameRangeList);
			
			while(castleCandidatesSameRangeList.Count > 0)
			{
				CastleInfo castleDestination = castleCandidatesSameRangeList.GetRandomItem();
				
				castleCandidatesSameRangeList.Remove(castleDestination);
				
				if(AI_SupportHistory_Count(castleDestination.identifier, SupportHistory.Type.Military) > 0)
				{
					// skip
					continue;
				}

				List<CastleInfo> path = MapPathFinder.Current.FindPath(this, castleDestination, true);
				
				if(path != null)
				{
					List<ArmyInfo> armyInfoListToSend = AI_CreateArmyListRandomlyToSendArmySupport();
					
					if(ArmyInfo.TotalAmount(armyInfoListToSend) > 0)
					{
						AI_SupportHistory_Add(castleDestination.identifier, SupportHistory.Type.Military);

						// Index 0 of the path is this castle, so path[1] is the adjacent next
						// step; the army moves one link toward the destination per command.
						return new AI_ActionCommand
						{
							command = CastleSubCommandButton.Command.Military_Move,
							parameters = new object[]{path[1], armyInfoListToSend},
						};
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Picks how many soldiers to send. An interior castle, whose neighbors all share its lord,
	/// sends half to all of each type without checks; otherwise up to 50 random splits are tried
	/// and the first that leaves this castle's danger below 1 is used, else an empty list.
	/// </summary>
	List<ArmyInfo>                              AI_CreateArmyListRandomlyToSendArmySupport	()
	{
		List<ArmyInfo> resultArmyInfoList;
		
		const int monteCarloRepeatMax = 50;
		int monteCarloRepeatCount = monteCarloRepeatMax;
		
		if(AllLinkedCastlesAreBelongToSameKingdom())
		{
			resultArmyInfoList = ArmyInfo.CreateNewArmyInfoListEmpty();
			
			foreach(ArmyInfo armyInfo in this.armyInfoList)
			{
				ArmyInfo armyInfoToSend = ArmyInfo.GetArmyOfType(resultArmyInfoList, armyInfo.type);
				// The integer Range excludes its upper bound, so with 9 soldiers this sends 4 to
				// 9.
				armyInfoToSend.amount = UnityEngine.Random.Range(armyInfo.amount/2, armyInfo.amount + 1);
			}
			
			return resultArmyInfoList;
		}

		for(; monteCarloRepeatCount > 0; monteCarloRepeatCount--)
		{
			resultArmyInfoList = ArmyInfo.CreateNewArmyInfoListEmpty();

			foreach(ArmyInfo armyInfo in this.armyInfoList)
			{
				ArmyInfo armyInfoToSend = ArmyInfo.GetArmyOfType(resultArmyInfoList, armyInfo.type);
				armyInfoToSend.amount = UnityEngine.Random.Range(0, armyInfo.amount + 1);
			}

			// The trial soldiers are taken out, danger is measured, and they are put straight
			// back, so the castle's army is unchanged after each try; commanders are not touched.
			Extract(resultArmyInfoList, false);
			AI_UpdateHighestDanger();
			Merge(resultArmyInfoList, false);

			if(highestDanger < 1.0f)
			{
				// Recomputed after the merge so highestDanger reflects the full army rather than
				// the trial split.
				AI_UpdateHighestDanger();
				return resultArmyInfoList;
			}
		}

		AI_UpdateHighestDanger();
		
		return ArmyInfo.CreateNewArmyInfoListEmpty();
	}

	/// <summary>
	/// With enough food it sells surplus when gold is short, otherwise hunts; with too little food
	/// it buys the shortfall for one battle.
	/// </summary>
	AI_ActionCommand                            AI_SelectCommandInGroupFoodManagement       ()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		if(!AI_NeedMoreFood())
		{
			if(AI_NeedMoreGold())
			{
				// Food kept back is 2 to 3 battles' worth: with 1000 food and 200 per battle at
				// factor 2.5, the surplus is 500 and 50 to 150 is sold.
				int foodAmount = this.parameterInfo.food - (int)(ArmyInfo.ConsumeFoodPerBattle(ArmyAmount()) * UnityEngine.Random.Range(2.0f, 3.0f));
				
				if(foodAmount > 0)
				{
					foodAmount = (int)UnityEngine.Random.Range(foodAmount * 0.1f, foodAmount * 0.3f);

					if(foodAmount > 0)
					{
						actionCommand.command = CastleSubCommandButton.Command.Resource_Sell;
						actionCommand.parameters = new object[]{foodAmount};
						
						return actionCommand;
					}
				}
			}

			{
				// Reached when gold is not needed or nothing was worth selling, and it always
				// returns, so the purchase block below only runs when food is short.
				int commanderIdentifier = HeroIdentifierActionPossibleRandom();

				actionCommand.command = CastleSubCommandButton.Command.Resource_Hunt;
				actionCommand.parameters = new object[]{commanderIdentifier};
				
				return actionCommand;
				
			}
		}

		{
			int amount = FoodForPerformanceBattle() - this.parameterInfo.food;
			int maxMoreAmount = (int)MarketInfo.FoodAmountWithGold(MapController.Current.gameInfo.dateInfo, this.parameterInfo.gold);
			
			int foodAmount = UnityEngine.Random.Range(maxMoreAmount/2, maxMoreAmount + 1);

			// The purchase is the shortfall capped by what gold buys: needing 300 with 100 on hand
			// is a shortfall of 200, and if gold buys only 150, then 150 is bought.
			if(amount > 0)
			{
				if(amount > maxMoreAmount)
				{
					foodAmount = maxMoreAmount;
				}
				else
				{
					foodAmount = amount;
				}
				
				if(foodAmount > 0)
				{
					actionCommand.command = CastleSubCommandButton.Command.Resource_Purchase;
					actionCommand.parameters = new object[]{foodAmount};
					
					return actionCommand;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Hero_Move applies only to AI-owned castles with heroes; Hero_Scout recruits a free hero for
	/// this castle.
	/// </summary>
	AI_ActionCommand                            AI_SelectCommandInGroupHeroManagement		()
	{
		AI_ActionCommand actionCommand = new AI_ActionCommand();
		
		List<CastleSubCommandButton.Command> group = new List<CastleSubCommandButton.Command>();
		
		group.Add(CastleSubCommandButton.Command.Hero_Move);
		group.Add(CastleSubCommandButton.Command.Hero_Scout);
		
		while(group.Count > 0)
		{
			CastleSubCommandButton.Command command = group.GetRandomItem();

			group.Remove(command);
			
			switch(command)
			{
				case CastleSubCommandButton.Command.Hero_Move:
				{
					if(OwnedByPlayer())
					{
						continue;
					}
					if(this.heroInfoDictionary.Count == 0)
					{
						continue;
					}

					if(UnityEngine.Random.Range(0, 100) < 50)
					{
						int requireHeroCount = 1;

						// Reversing the ascending list orders the lord's castles from most to
						// least dangerous.
						List<CastleInfo> castleInfoListSortedByDangerOrder = GetLord().AI_CreateCastleListSortedByDangerAscendingOrder().CloneReversed();

						bool moveHaltFlag = false;

						while(this.heroInfoDictionary.Count >= requireHeroCount)
						{
							foreach(CastleInfo castleInfo in castleInfoListSortedByDangerOrder)
							{
								// The scan stops on reaching this castle, so heroes are only sent
								// to castles ranked more dangerous than this one that have fewer
								// than requireHeroCount heroes.
								if(castleInfo == this)
								{
									moveHaltFlag = true;
									break;
								}

								if(castleInfo.heroInfoDictionary.Count < requireHeroCount)
								{
									actionCommand.command = CastleSubCommandButton.Command.Hero_Move;
									actionCommand.parameters = new object[]{castleInfo, this.heroInfoDictionary.ValuesToList().GetRandomItem().identifier};
									
									return actionCommand;
								}
							}

							if(moveHaltFlag)
							{
								break;
							}
							
							requireHeroCount++;
						}
					}
					else
					{
						// The other half of the time, a castle with two or more heroes sends a
						// random one to a random castle from the lord's
						// CastleListWithHeroCountBelow(1).
						if(this.heroInfoDictionary.Count > 1)
						{
							List<CastleInfo> candidates = GetLord().CastleListWithHeroCountBelow(1);

							if(candidates.Count > 0)
							{
								actionCommand.command = CastleSubCommandButton.Command.Hero_Move;
								actionCommand.parameters = new object[]{candidates.GetRandomItem(), this.heroInfoDictionary.ValuesToList().GetRandomItem().identifier};
								
								return actionCommand;
							}
						}
					}
				}
				break;
				case CastleSubCommandButton.Command.Hero_Scout:
				{
					List<FreeHeroInfo> freeHeroCandidatesList = MapController.Current.gameInfo.CreateScoutPossibleFreeHeroList(this.heroLordIdentifier);

					if(freeHeroCandidatesList.Count == 0)
					{
						continue;
					}

					///////
					
					const int monteCarloRepeatMax = 50;
					int monteCarloRepeatCount = monteCarloRepeatMax;
					
					for(; monteCarloRepeatCount > 0; monteCarloRepeatCount--)
					{
						int heroIdentifier = freeHeroCandidatesList.GetRandomItem().heroInfo.identifier;
						// The integer Range excludes its upper bound and is then capped at
						// ScoutFreeHeroMaxCost (1000); with 0 gold it yields 0.
						int gold = UnityEngine.Random.Range(0, this.parameterInfo.gold);

						if(gold > ScoutFreeHeroMaxCost())
						{
							gold = ScoutFreeHeroMaxCost();
						}

						int commanderIdentifier = HeroIdentifierActionPossibleRandom();

						// The success roll is made here, so the command is issued only for a scout
						// that already succeeded, and ScoutFreeHero applies it without rolling
						// again.
						if(TryScoutFreeHero(heroIdentifier, commanderIdentifier, gold))
						{
							actionCommand.command = CastleSubCommandButton.Command.Hero_Scout;
							actionCommand.parameters = new object[]{heroIdentifier, commanderIdentifier, gold};
							
							return actionCommand;
						}
					}
				}
				break;
			}
		}

		return null;
	}

	/// <summary>
	/// Food is only needed when at least one neighbor is non-allied or unowned, and then only if it
	/// covers less than one battle.
	/// </summary>
	public bool                                 AI_NeedMoreFood             ()
	{
		if(CreateLinkedCastleInfoListOfEnemy(false, true).Count == 0)
		{
			return false;
		}
		
		// With 150 food and 200 consumed per battle the ratio is 0.75, so more food is needed;
		// zero consumption gives infinity or NaN, both of which compare false.
		if(this.BattlePerformCountWithCurrentFood() < 1.0f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Random between 500 and 999, so two calls in the same state can disagree.
	/// </summary>
	public bool                                 AI_NeedMoreGold             ()
	{
		if(this.parameterInfo.gold < 500)
		{
			return true;
		}
		
		if(this.parameterInfo.gold < 1000 && UnityEngine.Random.Range(0,100) < 50)
		{
			return true;
		}
		
		return false;
	}
	
	public bool                                 AI_NeedMoreSoldier             ()
	{
		if(AI_InDanger())
		{
			return true;
		}

		if(AI_PreparingAttack())
		{
			return true;
		}
		
		return false;
	}
	
	public bool                                 AI_NeedResourceSupport             ()
	{
		if(AI_NeedMoreFood())
		{
			return true;
		}

		if(AI_PreparingAttack())
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True when a neighbor is unowned or belongs to a lord on this lord's attack target list.
	/// </summary>
	public bool                                 AI_PreparingAttack          ()
	{
		if(LinkedToEmptyCastle())
		{
			return true;
		}

		if(LinkedToEnemyKingdom(GetLord().AI_CreateAttackTargetLordIdentifierList()))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Reads the stored value, so it reflects the last AI_UpdateHighestDanger call; exactly 1.0 is
	/// not danger.
	/// </summary>
	public bool                                 AI_InDanger                 ()
	{
		if(this.highestDanger > 1.0f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Danger against each non-allied or empty neighbor is (its attack union power + alliancePower)
	/// / this castle's defense union power, and the largest is kept; with no such neighbor it stays
	/// 0.
	/// </summary>
	public void                                 AI_UpdateHighestDanger      ()
	{
		float alliancePower = 0.0f;
		
		this.highestDanger = 0.0f;
		
		List<CastleInfo> castleList = CreateLinkedCastleInfoListOfAlliance();
		
		foreach(CastleInfo castleInfo in castleList)
		{
			// Each allied neighbor's army counts in proportion to 1 minus its
			// RemainingAllianceRate, and the total is added to every neighbor's attack power
			// below.
			alliancePower += castleInfo.ArmyPower() * (1.0f - GetLord().GetPoliticsInfo(castleInfo).RemainingAllianceRate());
		}
		
		List<CastleInfo> attackerCastleList = this.CreateLinkedCastleInfoListOfEnemy(false, true);
		
		foreach(CastleInfo attackerCastle in attackerCastleList)
		{
			float attackUnionPower = attackerCastle.AI_AttackUnionPower(this);
			float defenseUnionPower = this.AI_DefenseUnionPower(attackerCastle);

			// Both powers are floored at 1, so the division never divides by zero; attack 300
			// against defense 200 gives 1.5, which AI_InDanger treats as danger.
			float danger = (attackUnionPower + alliancePower)/defenseUnionPower;
			
			if(danger > this.highestDanger)
			{
				this.highestDanger = danger;
			}
		}
	}

	/// <summary>
	/// Above 1 means this castle's side outweighs the target's defense, wall included; both sides
	/// are floored at 1.
	/// </summary>
	public float                                AI_AttackSuccessRatio           (CastleInfo attackTargetCastle)
	{
		return this.AI_AttackUnionPower(attackTargetCastle) / attackTargetCastle.AI_DefenseUnionPower(this);
	}
	
	public List<CastleInfo>                     AI_CreateAttackSuccessRatioToLinkedCastleInfoListSorted     ()
	{
		List<CastleInfo> castleList = CreateLinkedCastleInfoListOfEnemy(false, true);
		
		// Keys are success ratios and the comparer sorts them high to low, so the attack selector
		// reads its best target first.
		SortedList<float, CastleInfo> successRatioToLinkedCastle = new SortedList<float, CastleInfo>(new XComparerFloatDescendingOrder());
		
		foreach(CastleInfo castleTarget in castleList)
		{
			successRatioToLinkedCastle.Add(AI_AttackSuccessRatio(castleTarget), castleTarget);
		}

		return successRatioToLinkedCastle.ValuesToList();
	}

	/// <summary>
	/// Sums this castle and the castles next to the target that would join it, counting own-kingdom
	/// armies fully and allies by their lord's friendship rate toward this castle.
	/// </summary>
	public float                                AI_AttackUnionPower             (CastleInfo attackTargetCastle)
	{
		// For an AI castle the player's castles are left out, since includePlayerCastle is then
		// false; for a player castle that filter is skipped.
		List<CastleInfo> castleListToAttackInUnion = CreateAttackUnionCastleListLinkedToTarget(attackTargetCastle, true, OwnedByPlayer(), true);
		
		float result = 0.0f;
		
		foreach(CastleInfo castle in castleListToAttackInUnion)
		{
			if(BelongToSameKingdom(castle))
			{
				result += castle.ArmyPower();
			}
			else
			{
				result += (castle.GetLord().GetPoliticsInfo(this).FriendshipRate() * castle.ArmyPower());
			}
		}

		if(result < 1.0f)
		{
			result = 1.0f;
		}
		
		return result;
	}
	
	/// <summary>
	/// Starts from this castle's army plus wall power, so self is excluded from the union list to
	/// avoid counting the army twice.
	/// </summary>
	public float                                AI_DefenseUnionPower        (CastleInfo castleAttacker)
	{
		List<CastleInfo> castleListToDefenseInUnion = CreateDefenseUnionCastleListLinkedFromTarget(castleAttacker, false, OwnedByPlayer(), true);
		
		// Example: wall power 50 and army 100, plus an own-kingdom neighbor with 80 and an ally
		// with 100 at friendship rate 0.5, gives 280.
		float result = Power(true);

		foreach(CastleInfo castle in castleListToDefenseInUnion)
		{
			if(BelongToSameKingdom(castle))
			{
				result += castle.ArmyPower();
			}
			else
			{
				result += (castle.GetLord().GetPoliticsInfo(this).FriendshipRate() * castle.ArmyPower());
			}
		}

		if(result < 1.0f)
		{
			result = 1.0f;
		}
		
		return result;
	}

	/// <summary>
	/// Discards last turn's records; AI_PreProcessOfTurn calls it.
	/// </summary>
	public void AI_SupportHistory_Initialize()
	{
		this.supportHistoryList = new List<SupportHistory>();
	}

	void AI_SupportHistory_Add(int desticationCastleIdentifier, SupportHistory.Type type)
	{
		SupportHistory supportHistory = new SupportHistory();
		
		supportHistory.destinationCastleIdentifier = desticationCastleIdentifier;
		supportHistory.type = type;
		
		this.supportHistoryList.Add(supportHistory);
	}

	/// <summary>
	/// Total support commands this turn, capped at two by the support selector.
	/// </summary>
	int AI_SupportHistory_Count()
	{
		return this.supportHistoryList.Count;
	}

	/// <summary>
	/// Support commands of one kind this turn, also capped at two each.
	/// </summary>
	int AI_SupportHistory_Count(SupportHistory.Type type)
	{
		int result = 0;

		foreach(SupportHistory supportHistory in this.supportHistoryList)
		{
			if(supportHistory.type == type)
			{
				result++;
			}
		}

		return result;
	}

	/// <summary>
	/// Support of one kind already sent to a given destination this turn; a nonzero count makes the
	/// ring search skip that destination.
	/// </summary>
	int AI_SupportHistory_Count(int desticationCastleIdentifier, SupportHistory.Type type)
	{
		int result = 0;
		
		foreach(SupportHistory supportHistory in this.supportHistoryList)
		{
			if(supportHistory.destinationCastleIdentifier == desticationCastleIdentifier
			   &&
			   supportHistory.type == type)
			{
				result++;
			}
		}
		
		return result;
	}

	int AI_SupportHistory_Count(int desticationCastleIdentifier)
	{
		int result = 0;

		foreach(SupportHistory supportHistory in this.supportHistoryList)
		{
			if(supportHistory.destinationCastleIdentifier == desticationCastleIdentifier)
			{
				result++;
			}
		}

		return result;
	}

	/// <summary>
	/// The castle wall counts only in defense; attack union power uses army power alone.
	/// </summary>
	public float									Power               (bool includeCastleWall)
	{
		if(!includeCastleWall)
		{
			return ArmyPower();
		}

		return ArmyInfo.PowerOfCastleWall(this.parameterInfo.castleWall) + ArmyPower();
	}
	
	public float                                    ArmyPower   ()
	{
		return ArmyInfo.Power(this.armyInfoList, false);
	}
	
	/// <summary>
	/// Plain sum of amounts; 0 for an empty army list.
	/// </summary>
	public int                                    ArmyAmount   ()
	{
		int result = 0;
		
		foreach(ArmyInfo armyInfo in this.armyInfoList)
		{
			result += armyInfo.amount;
		}
		
		return result;
	}
	
	/// <summary>
	/// Reads index 0 of the list ArmyInfo builds for the type, so a type with no entry throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public ArmyInfo                                    GetArmyInfo   (ArmyInfo.Type type)
	{
		return ArmyInfo.CreateArmyInfoList(this.armyInfoList, type)[0];
	}
	
	public static float							ArmyPower   					(List<CastleInfo> castleInfoList)
	{
		float result = 0.0f;

		foreach(CastleInfo castleInfo in castleInfoList)
		{
			result += castleInfo.ArmyPower();
		}

		return result;
	}

	/// <summary>
	/// Adds the soldiers to this castle's entry of the same type; with includeCommander it also
	/// stations the commander, and Dictionary.Add throws if that hero is already here.
	/// </summary>
	public void									Merge							(ArmyInfo armyInfo, bool includeCommander)
	{
		ArmyInfo armyInfoThisArmyType = GetArmyInfo(armyInfo.type);
		
		armyInfoThisArmyType.Merge(armyInfo);
		
		if(includeCommander && armyInfo.HasCommander())
		{
			this.heroInfoDictionary.Add(armyInfo.commanderIdentifier, MapController.Current.gameInfo.heroInfoDictionary[armyInfo.commanderIdentifier]);
		}
	}

	public void									Merge							(List<ArmyInfo> armyInfoList, bool includeCommander)
	{
		foreach(ArmyInfo armyInfo in armyInfoList)
		{
			Merge(armyInfo, includeCommander);
		}
	}

	/// <summary>
	/// Callers are expected to pass no more soldiers than the castle holds, as the Monte Carlo
	/// split in AI_CreateArmyListRandomlyToSendArmySupport does.
	/// </summary>
	public void									Extract							(List<ArmyInfo> armyInfoList, bool includeCommander)
	{
		foreach(ArmyInfo extractArmyInfo in armyInfoList)
		{
			GetArmyInfo(extractArmyInfo.type).amount -= extractArmyInfo.amount;

			if(includeCommander && extractArmyInfo.HasCommander())
			{
				this.heroInfoDictionary.Remove(extractArmyInfo.commanderIdentifier);
			}
		}
	}

	/// <summary>
	/// Neighbors of this castle that would help it defend: owned, holding soldiers when asked, and
	/// either in this kingdom or allied with this castle but not with the attacking castle. An
	/// unowned castle gets no helpers.
	/// </summary>
	public List<CastleInfo>						CreateDefenseUnionCastleListLinkedFromTarget(CastleInfo castleAttacker, bool includeSelf, bool includePlayerCastle, bool excludeCastleWithNoSoldiers)
	{
		List<CastleInfo> castleInfoListLinked = this.linkedCastleInfoList;
		List<CastleInfo> unionCastleInfoList = new List<CastleInfo>();
		
		if(BelongToAnyKingdom())
		{
			foreach(CastleInfo castleInfo in castleInfoListLinked)
			{
				if(!castleInfo.BelongToAnyKingdom())
				{
					continue;
				}

				if(!OwnedByPlayer())
				{
					if(!includePlayerCastle)
					{
						if(castleInfo.OwnedByPlayer())
						{
							continue;
						}
					}
				}
				
				if(excludeCastleWithNoSoldiers && castleInfo.ArmyAmount() == 0)
				{
					continue;
				}
				
				if(BelongToSameKingdom(castleInfo))
				{
					unionCastleInfoList.Add(castleInfo);
				}
				else if(IsAlliance(castleInfo) && !castleAttacker.IsAlliance(castleInfo))
				{
					unionCastleInfoList.Add(castleInfo);
				}
			}
		}

		if(includeSelf)
		{
			unionCastleInfoList.Add(this);
		}
		
		return unionCastleInfoList;
	}

	/// <summary>
	/// Looks at the defender's neighbors, not this castle's: owned castles other than this one, not
	/// in the defender's kingdom, holding soldiers when asked, and in this kingdom or allied with
	/// this castle but not with the defender.
	/// </summary>
	public List<CastleInfo>						CreateAttackUnionCastleListLinkedToTarget(CastleInfo castleDefender, bool includeSelf, bool includePlayerCastle, bool excludeCastleWithNoSoldiers)
	{
		List<CastleInfo> castleInfoListLinked = castleDefender.linkedCastleInfoList;
		List<CastleInfo> unionCastleInfoList = new List<CastleInfo>();
		
		if(BelongToAnyKingdom())
		{
			foreach(CastleInfo castleInfo in castleInfoListLinked)
			{
				if(castleInfo == this)
				{
					continue;
				}

				if(!castleInfo.BelongToAnyKingdom())
				{
					continue;
				}

				if(excludeCastleWithNoSoldiers && castleInfo.ArmyAmount() == 0)
				{
					continue;
				}
				
				if(castleInfo.BelongToSameKingdom(castleDefender))
				{
					continue;
				}
				
				if(!OwnedByPlayer())
				{
					if(!includePlayerCastle)
					{
						if(castleInfo.OwnedByPlayer())
						{
							continue;
						}
					}
				}
				
				if(BelongToSameKingdom(castleInfo))
				{
					unionCastleInfoList.Add(castleInfo);
				}
				else if(IsAlliance(castleInfo) && !castleDefender.IsAlliance(castleInfo))
				{
					unionCastleInfoList.Add(castleInfo);
				}
			}
		}
		
		if(includeSelf)
		{
			unionCastleInfoList.Add(this);
		}

		return unionCastleInfoList;
	}

	/// <summary>
	/// Example: 200 food per battle and 2 battles need 400, so 400 food is enough and 399 is not.
	/// </summary>
	public bool									FoodIsEnoughForArmyForBattle	(int battleCount)
	{
		if(ArmyInfo.ConsumeFoodPerBattle(ArmyAmount()) * battleCount <= this.parameterInfo.food)
		{
			return true;
		}
		
		return false;
	}
	
	public float									BattlePerformCountWithCurrentFood		()
	{
		return ((float)(this.parameterInfo.food))/((float)ArmyInfo.ConsumeFoodPerBattle(ArmyAmount()));
	}

	public int									FoodForPerformanceBattle	()
	{
		return ArmyInfo.ConsumeFoodPerBattle(ArmyAmount());
	}

	/// <summary>
	/// Moves a random 10 to 100 percent of food and gold, truncated; with 500 food between 50 and
	/// 500 leave.
	/// </summary>
	public void                                 FleeResourcesTo             (CastleInfo castleDestination)
	{
		int foodAmount = (int)UnityEngine.Random.Range(this.parameterInfo.food*0.1f, this.parameterInfo.food);
		int goldAmount = (int)UnityEngine.Random.Range(this.parameterInfo.gold*0.1f, this.parameterInfo.gold);
		
		castleDestination.parameterInfo.food += foodAmount;
		this.parameterInfo.food -= foodAmount;
		
		castleDestination.parameterInfo.gold += goldAmount;
		this.parameterInfo.gold -= goldAmount;
	}

	/// <summary>
	/// Each type sends a copy holding 10 to 100 percent of its soldiers; commanders stay because
	/// the merge excludes them.
	/// </summary>
	public void                                 FleeArmiesTo             (CastleInfo castleDestination)
	{
		foreach(ArmyInfo armyInfo in this.armyInfoList)
		{
			ArmyInfo fleeArmyInfo = new ArmyInfo(armyInfo);
			
			fleeArmyInfo.amount = (int)(UnityEngine.Random.Range(fleeArmyInfo.amount*0.1f, fleeArmyInfo.amount));
			
			castleDestination.Merge(fleeArmyInfo, false);
			armyInfo.amount -= fleeArmyInfo.amount;
		}
	}
	
	/// <summary>
	/// Picks any other castle of the same lord on the map, not just a neighbor, and moves heroes
	/// only; returns null and moves nothing if the kingdom has no other castle.
	/// </summary>
	public CastleInfo                           FleeHerosToSomewhere        ()
	{
		List<CastleInfo> castleInfoListToFlee = this.CreateCastleListOfKingdom(false);
		CastleInfo castleInfoDestination = null;
		
		if(castleInfoListToFlee.Count > 0)
		{
			castleInfoDestination = castleInfoListToFlee.GetRandomItem();
			
			this.FleeHeroesTo(castleInfoDestination);
		}
		
		return castleInfoDestination;
	}
	
	/// <summary>
	/// Prefers a neighbor of the same lord and moves resources, armies and heroes there; without
	/// one it falls back to FleeHerosToSomewhere, which moves heroes only. Returns the destination
	/// or null.
	/// </summary>
	public CastleInfo                           RunsAwayFromCurrentCastle   ()
	{
		List<CastleInfo> castleInfoListLinked = CreateLinkedCastleInfoListOfKingdom();
		
		CastleInfo castleInfoDestination = null;
		
		if(castleInfoListLinked.Count > 0)
		{
			castleInfoDestination = castleInfoListLinked.GetRandomItem();
		}
		
		if(castleInfoDestination == null)
		{
			castleInfoDestination = FleeHerosToSomewhere();
		}
		else
		{
			this.FleeResourcesTo(castleInfoDestination);
			this.FleeArmiesTo(castleInfoDestination);
			this.FleeHeroesTo(castleInfoDestination);
		}
		
		return castleInfoDestination;
	}

	/// <summary>
	/// Changes only the identifier; ruler, delegation and events are left to callers such as
	/// CapturedByEnemy.
	/// </summary>
	public void									ChangeLord						(int lordIdentifier)
	{
		this.heroLordIdentifier = lordIdentifier;
	}

	public void									CapturedByEnemy					(CastleInfo castleAttacker)
	{
		// Clears this castle's AI histories so its new owner starts the turn without the old
		// owner's records.
		this.AI_PreProcessOfTurn();

		ChangeLord(castleAttacker.heroLordIdentifier);
		
		UpdateRuler();
		castleAttacker.UpdateRuler();
		
		// For a player-ruled captor, the captor falls back to AI rule if it has no heroes left,
		// and the captured castle goes to player rule only if heroes are stationed here; every
		// other case hands it to the AI.
		if(castleAttacker.OwnedByPlayer())
		{
			if(castleAttacker.RuledByPlayer())
			{
				if(castleAttacker.heroInfoDictionary.Count <= 0)
				{
					castleAttacker.SetRuleByAI();
				}
				if(heroInfoDictionary.Count > 0)
				{
					SetRuleByPlayer();
				}
				else
				{
					SetRuleByAI();
				}
			}
			else
			{
				SetRuleByAI();
			}
		}
		else
		{
			SetRuleByAI();
		}
		
		this.eventListener.CastleInfo_Event_LordChanged();

		this.actionPoint = InitialActionPoint();
		
		// Walls restart at 100 plus half a random 2 to 5 percent of population: population 2000
		// gives Range(40, 100), so 40 to 99, halved to 20 to 49, and a wall of 120 to 149.
		this.parameterInfo.castleWall = 100 + (UnityEngine.Random.Range((int)(this.parameterInfo.population * 0.02f), (int)(this.parameterInfo.population * 0.05f))) / 2;
	}

	/// <summary>
	/// The lord always leaves and each other hero leaves with a 50 percent chance; keys are copied
	/// to a list first because MoveHeroTo removes entries, and changing a Dictionary while
	/// enumerating it throws.
	/// </summary>
	public void                                 FleeHeroesTo              (CastleInfo castleDestination)
	{
		List<int> heroIdentifierList = this.heroInfoDictionary.KeysToList();
		
		foreach(int heroIdentifier in heroIdentifierList)
		{
			if(heroIdentifier == this.heroLordIdentifier)
			{
				MoveHeroTo(castleDestination, heroIdentifier);
			}
			else if(UnityEngine.Random.Range(0, 100) < 50)
			{
				MoveHeroTo(castleDestination, heroIdentifier);
			}
		}
	}
	
	public CastleInfo                           AI_DecideBestReinforce      (List<CastleInfo> castleList)
	{
		return castleList.GetRandomItem();
	}

	/// <summary>
	/// Builds this castle's battle unit: types with soldiers are ordered by power, heroes are
	/// handed out as commanders in descending war ability, one per army, and later armies go
	/// without when heroes run out.
	/// </summary>
	public BattleUnit                           AI_PrepareBattleUnit        (BattleManager battleManager)
	{
		List<ArmyInfo> armyInfoList = ArmyInfo.CreateArmyInfoListWithSoldiersBiggerThan(this.armyInfoList, 0);
		
		List<ArmyInfo> sortedArmyInfoList = ArmyInfo.CreateArmyInfoListSortedByPower(armyInfoList, false);
		
		List<int> heroCommanderIdentifierList = CreateHeroIdentifierListSortedBy(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR);
		List<ArmyInfo> returnArmyInfoList = new List<ArmyInfo>();
		
		foreach(ArmyInfo armyInfo in sortedArmyInfoList)
		{
			ArmyInfo resultArmyInfo = new ArmyInfo(armyInfo);
			
			if(heroCommanderIdentifierList.Count > 0)
			{
				resultArmyInfo.commanderIdentifier = heroCommanderIdentifierList.FirstItem();
				heroCommanderIdentifierList.RemoveFirstItem();
			}
			
			returnArmyInfoList.Add(resultArmyInfo);
		}
		
		///
		
		BattleUnit battleUnit;
		BattleUnitGroup battleUnitGroup = battleManager.GetBattleUnitGroupRelatedWith(this);
		
		// The main castle's kingdom fights with everything; a helping ally contributes armies and
		// food scaled by its lord's friendship rate toward the main castle, so a rate of 0.4 with
		// 500 food brings 200.
		if(battleUnitGroup.castleMain.heroLordIdentifier == this.heroLordIdentifier)
		{
			battleUnit = new BattleUnit(this, returnArmyInfoList, this.parameterInfo.food);
		}
		else
		{
			float returnRate = GetLord().GetPoliticsInfo(battleUnitGroup.castleMain).FriendshipRate();
			
			battleUnit = new BattleUnit(this, ArmyInfo.CreateArmyListWithAmountRate(returnArmyInfoList, returnRate, 1), (int)(this.parameterInfo.food * returnRate));
		}

		return battleUnit;
	}

	public void                                 PostProcessOfBattleField                        (bool capturedByEnemy, int turnCountProcessed)
	{
		DecreaseLoyaltyByWar(capturedByEnemy, turnCountProcessed);
	}

	/// <summary>
	/// Cap for farm and market, and also the divisor that turns them into a 0 to 1 share in Tax and
	/// Harvest.
	/// </summary>
	public static int BuildValueMax()
	{
		return 500;
	}

	public static int BuildFarmMaxCost()
	{
		return 50;
	}

	public static int BuildMarketMaxCost()
	{
		return 50;
	}
	
	public static int HoldFestivalMaxCost()
	{
		return 50;
	}

	/// <summary>
	/// Loyalty gained is 10 times the setting factor (0.5, 1 or 1.5), times 1 + cost/50, times 1 +
	/// charm/200 with a commander, at least 1. Setting index 1, cost 25 and charm 80 give 10 * 1.5
	/// * 1.4 = 21.
	/// </summary>
	public static int HoldFestivalAmount(int cost, int commanderIdentifier)
	{
		float[]effectOfDevelopmentCommand = {0.5f,1,1.5f};


		float effectCommanderRate = 0.5f;
		float effectCostRate = 1.0f;



		float result = 10 * effectOfDevelopmentCommand[(int)MapController.Current.gameInfo.effectOfDevelopmentCommand];

		result *= (1 +  (((float)(cost))/((float)HoldFestivalMaxCost()) * effectCostRate));

		if(commanderIdentifier != 0)
		{
			result *= (1 + (XSingletonMonoObject<ScriptHero>.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM)/100.0f) * effectCommanderRate);
		}
		
		if(result < 1)
		{
			result = 1;
		}
		
		return (int)result;
	}

	/// <summary>
	/// Farm gained is 20 times the setting factor, times 1 + cost/50, times 1 + intelligence/200
	/// with a commander, at least 1. Setting index 2, cost 50 and intelligence 60 give 30 * 2 * 1.3
	/// = 78.
	/// </summary>
	public static int BuildFarmAmount(int cost, int commanderIdentifier)
	{
		float[]effectOfDevelopmentCommand = {0.5f,1,1.5f};


		float effectCommanderRate = 0.5f;
		float effectCostRate = 1.0f;



		float result = 20 * effectOfDevelopmentCommand[(int)MapController.Current.gameInfo.effectOfDevelopmentCommand];

		result *= (1 +  (((float)(cost))/((float)BuildFarmMaxCost()) * effectCostRate));

		if(commanderIdentifier != 0)
		{
			result *= (1 + (XSingletonMonoObject<ScriptHero>.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT)/100.0f) * effectCommanderRate);
		}
		
		if(result < 1)
		{
			result = 1;
		}
		
		return (int)result;
	}
	
	/// <summary>
	/// Same formula as BuildFarmAmount, applied to the market.
	/// </summary>
	public static int BuildMarketAmount(int cost, int commanderIdentifier)
	{
		float[]effectOfDevelopmentCommand = {0.5f,1,1.5f};
		
		
		float effectCommanderRate = 0.5f;
		float effectCostRate = 1.0f;
		
		
		
		float result = 20 * effectOfDevelopmentCommand[(int)MapController.Current.gameInfo.effectOfDevelopmentCommand];
		
		result *= (1 +  (((float)(cost))/((float)BuildMarketMaxCost()) * effectCostRate));
		
		if(commanderIdentifier != 0)
		{
			result *= (1 + (XSingletonMonoObject<ScriptHero>.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT)/100.0f) * effectCommanderRate);
		}
		
		if(result < 1)
		{
			result = 1;
		}
		
		return (int)result;
	}
	
	/// <summary>
	/// Food is 0.3 percent of population times the hunt setting factor, times 1 + war/100 with a
	/// commander; there is no floor, so a small town can yield 0. Population 10000 at factor 1 with
	/// war 50 gives 30 * 1.5 = 45.
	/// </summary>
	public int									FoodAmountWithHunt				(int heroCommanderIdentifier)
	{
		float[]effectOfDevelopmentCommand = {0.5f,1,1.5f};
		
		
		float effectCommanderRate = 1.0f;
		
		
		
		float amountGetting = parameterInfo.population * 0.003f * effectOfDevelopmentCommand[(int)MapController.Current.gameInfo.gettingFoodByHunt];


		if(heroCommanderIdentifier != 0)
		{
			amountGetting *= (1 + (XSingletonMonoObject<ScriptHero>.Instance.Get(heroCommanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR)/100.0f) * effectCommanderRate);
		}


		return (int)amountGetting;
	}

	/// <summary>
	/// No checks on the amounts held; callers choose amounts within this castle's stock.
	/// </summary>
	public void									SendResource					(CastleInfo destination, int goldAmount, int foodAmount)
	{
		this.parameterInfo.gold -= goldAmount;
		destination.parameterInfo.gold += goldAmount;

		this.parameterInfo.food -= foodAmount;
		destination.parameterInfo.food += foodAmount;
	}

	/// <summary>
	/// Commanders are not carried along, as both calls pass includeCommander false.
	/// </summary>
	public void									SendArmy						(CastleInfo destination, List<ArmyInfo> armyInfoList)
	{
		Extract(armyInfoList, false);
		destination.Merge(armyInfoList, false);
	}

	/// <summary>
	/// Gold is floored at 0, so an unaffordable cost only empties the treasury while callers still
	/// pass the full cost to their effect formulas.
	/// </summary>
	public void									PayExpense						(int cost)
	{
		this.parameterInfo.gold -= cost;
		
		if(this.parameterInfo.gold < 0)
		{
			this.parameterInfo.gold = 0;
		}
	}

	public void									Train							(int cost, int commanderIdentifier)
	{
		PayExpense(cost);

		ArmyInfo.Train(this.armyInfoList, cost, commanderIdentifier);
	}

	/// <summary>
	/// Unlike farm and market, walls have no cap here.
	/// </summary>
	public void									BuildCastleWall					(int cost, int commanderIdentifier)
	{
		PayExpense(cost);

		this.parameterInfo.castleWall += BuildCastleWallAmount(cost, commanderIdentifier);
	}
	
	public void									BuildFarm						(int cost, int commanderIdentifier)
	{
		PayExpense(cost);

		this.parameterInfo.farm += BuildFarmAmount(cost, commanderIdentifier);
		
		if(this.parameterInfo.farm > BuildValueMax())
		{
			this.parameterInfo.farm = BuildValueMax();
		}
	}
	
	public void									BuildMarket						(int cost, int commanderIdentifier)
	{
		PayExpense(cost);

		this.parameterInfo.market += BuildMarketAmount(cost, commanderIdentifier);
		
		if(this.parameterInfo.market > BuildValueMax())
		{
			this.parameterInfo.market = BuildValueMax();
		}
	}
	
	public void									HoldFestival					(int cost, int commanderIdentifier)
	{
		PayExpense(cost);

		this.parameterInfo.loyalty += HoldFestivalAmount(cost, commanderIdentifier);
		
		if(this.parameterInfo.loyalty > LoyaltyMax())
		{
			this.parameterInfo.loyalty = LoyaltyMax();
		}
	}

	/// <summary>
	/// Takes soldiers out of the recruit pool and population without adding them to any army.
	/// </summary>
	public void									DeployRecruit					(int soldiers)
	{
		this.parameterInfo.recruit -= soldiers;
		this.parameterInfo.population -= soldiers;
	}
	
	public void									RecruitSoldiers					(ArmyInfo.Type type, int amount)
	{
		RecruitSoldiers(new ArmyInfo(type, amount, 0));
	}

	public void									RecruitSoldiers					(List<ArmyInfo> armyInfoToRecruitList)
	{
		foreach(ArmyInfo armyInfoToRecruit in armyInfoToRecruitList)
		{
			RecruitSoldiers(armyInfoToRecruit);
		}
	}

	/// <summary>
	/// Zero or negative amounts are ignored. Gold is charged at the type's recruit cost per soldier
	/// with no floor, population and recruit pool drop by the amount, and the loyalty penalty is
	/// taken once per call, then floored at 0.
	/// </summary>
	public void									RecruitSoldiers					(ArmyInfo armyInfoToRecruit)
	{
		if(armyInfoToRecruit.amount > 0)
		{
			ArmyInfo collectArmy = GetArmyInfo(armyInfoToRecruit.type);
			
			collectArmy.Merge(armyInfoToRecruit);

			this.parameterInfo.gold -= (int)(ArmyInfo.RecruitCost(armyInfoToRecruit.type) * armyInfoToRecruit.amount);
			this.parameterInfo.population -= armyInfoToRecruit.amount;
			this.parameterInfo.recruit -= armyInfoToRecruit.amount;
			
			this.parameterInfo.loyalty -= ArmyInfo.RecruitLoyaltyPenalty();

			if(this.parameterInfo.loyalty < 0)
			{
				this.parameterInfo.loyalty = 0;
			}
		}
	}

	/// <summary>
	/// Gold per wall point: 3 times 0.5, 1 or 1.5 by setting, that is 1.5, 3 or 4.5.
	/// </summary>
	public static float BuildCastleWallCost()
	{
		float[] effectOfCastleWallCost = {0.5f,1,1.5f};

		return 3 * effectOfCastleWallCost[(int)MapController.Current.gameInfo.castleWallCost];
	}

	public static int BuildCastleWallMaxCost()
	{
		return 50;
	}

	/// <summary>
	/// Points are truncated before the commander bonus: cost 50 at 3 gold per point gives 16, and
	/// intelligence 40 multiplies by 1.2 for 19.
	/// </summary>
	public static int BuildCastleWallAmount(int cost, int commanderIdentifier)
	{
		float result = (int)(cost / CastleInfo.BuildCastleWallCost());
		
		if(commanderIdentifier != 0)
		{
			result *= (1.0f + (XSingletonMonoObject<ScriptHero>.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT)/100.0f) * 0.5f);
		}
		
		return (int)result;
	}

	public static int ScoutFreeHeroMaxCost()
	{
		return 1000;
	}

	/// <summary>
	/// Percentage of the 1000-gold maximum: 500 gold gives 50.
	/// </summary>
	public static int ScoutFreeHeroSuccessFactor(int gold)
	{
		return (int)(((float)gold)/((float)ScoutFreeHeroMaxCost()) * 100.0f);
	}

	/// <summary>
	/// Success chance in percent is the messenger's charm plus ScoutFreeHeroSuccessFactor: charm 60
	/// and 300 gold give 90 percent, and 100 or more always succeeds. The messenger must be
	/// stationed here, or the dictionary lookup throws KeyNotFoundException.
	/// </summary>
	public bool									TryScoutFreeHero				(int heroIdentifier, int heroMessengerIdentifier, int gold)
	{
		int rate = 0;

		if(heroMessengerIdentifier != 0)
		{
			rate += this.heroInfoDictionary[heroMessengerIdentifier].OriginalInfo().Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM);
		}

		rate += ScoutFreeHeroSuccessFactor(gold);
			
		if(UnityEngine.Random.Range(0, 100) < rate)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Applies a scout that already succeeded: the hero leaves the free pool, joins this castle in
	/// Normal state, the gold is paid, and a castle without a ruler gets one.
	/// </summary>
	public void									ScoutFreeHero					(int heroIdentifier, int gold)
	{
		FreeHeroInfo freeHeroInfoSelected = MapController.Current.gameInfo.GetFreeHeroInfo(heroIdentifier);

		freeHeroInfoSelected.heroInfo.state = HeroInfo.State.Normal;

		this.heroInfoDictionary.Add(heroIdentifier, freeHeroInfoSelected.heroInfo);
		
		MapController.Current.gameInfo.RemoveFreeHeroInfo(heroIdentifier);

		this.parameterInfo.gold -= gold;

		this.eventListener.CastleInfo_Event_HeroScouted(heroIdentifier);
		
		if(!HasRuler())
		{
			UpdateRuler();
		}
	}

	public void									Hunt							(int heroCommanderIdentifier)
	{
		this.parameterInfo.food += FoodAmountWithHunt(heroCommanderIdentifier);
	}
	
	/// <summary>
	/// Gold comes from the market rate for the current date; the food held is not checked.
	/// </summary>
	public void									SellFood						(int foodAmount)
	{
		int gold = MarketInfo.GoldAmountWithFood(MapController.Current.gameInfo.dateInfo, foodAmount);

		this.parameterInfo.gold += gold;
		this.parameterInfo.food -= foodAmount;
	}

	public void									BuyFood							(int foodAmount)
	{
		int gold = MarketInfo.GoldAmountWithFood(MapController.Current.gameInfo.dateInfo, foodAmount);
		
		this.parameterInfo.gold -= gold;
		this.parameterInfo.food += foodAmount;
	}

	/// <summary>
	/// Alliance is set on both lords so it reads the same from either side.
	/// </summary>
	public void									Ally							(int targetLordIdentifier)
	{
		GetLord().Ally(targetLordIdentifier);
		MapController.Current.gameInfo.GetLordInfo(targetLordIdentifier).Ally(this.heroLordIdentifier);
	}
	
	public void									CancelAlly						(int targetLordIdentifier)
	{
		GetLord().CancelAlly(targetLordIdentifier);
		MapController.Current.gameInfo.GetLordInfo(targetLordIdentifier).CancelAlly(this.heroLordIdentifier);

		// Breaking an alliance from a player-ruled castle lowers every other lord's friendship
		// toward this castle's lord.
		if(RuledByPlayer())
		{
			List<LordInfo> lordInfoList = MapController.Current.gameInfo.CreateLordInfoList();
			
			foreach(LordInfo lordInfo in lordInfoList)
			{
				if(lordInfo.identifier == this.heroLordIdentifier)
				{
					continue;
				}
				
				lordInfo.DecreaseFriendshipWithLordCanceledAllyWithOtherLord(this.GetLord());
			}
		}
	}
	
	/// <summary>
	/// Both lords update their politics records; the gold leaves this castle only.
	/// </summary>
	public void									SendGift						(int lordReceiverIdentifier, int heroMessengerIdentifier, int gold)
	{
		LordInfo lordInfoSender = GetLord();
		LordInfo lordInfoReceiver = MapController.Current.gameInfo.GetLordInfo(lordReceiverIdentifier);
		
		lordInfoSender.SentGift(lordReceiverIdentifier, heroMessengerIdentifier, gold);
		lordInfoReceiver.ReceivedGift(this.heroLordIdentifier, heroMessengerIdentifier, gold);
		
		this.parameterInfo.gold -= gold;
	}

	public bool                                 HasHero                     		(int heroIdentifier)
	{
		return this.heroInfoDictionary.ContainsKey(heroIdentifier);
	}
	
	/// <summary>
	/// Heroes are keyed by ability in ascending order and the values reversed, so the strongest
	/// hero comes first.
	/// </summary>
	public List<int>                            CreateHeroIdentifierListSortedBy	(ScriptDefinition.THEKING_HERO_ABILITY_TYPE abilityType)
	{
		SortedList<int, int> heroList = new SortedList<int, int>(new XComparerIntAscendingOrder());
		
		foreach(KeyValuePair<int, HeroInfo> pair in this.heroInfoDictionary)
		{
			heroList.Add(pair.Value.OriginalInfo().Ability(abilityType), pair.Value.identifier);
		}
		
		return heroList.ValuesToList().CloneReversed();
	}
	
	public List<HeroInfo>                       CreateHeroInfoListActionPossible	()
	{
		List<HeroInfo> heroInfoList = new List<HeroInfo>();
		
		foreach(HeroInfo heroInfo in this.heroInfoDictionary.ValuesToList())
		{
			if(heroInfo.actionAvailableThisTurn)
			{
				heroInfoList.Add(heroInfo);
			}
		}
		
		return heroInfoList;
	}
	
	/// <summary>
	/// Callers pass the result on as a commander; the amount formulas add a commander bonus only
	/// for a nonzero identifier.
	/// </summary>
	public int                                  HeroIdentifierActionPossibleRandom			()
	{
		List<HeroInfo> heroInfoList = CreateHeroInfoListActionPossible();
		
		if(heroInfoList.Count == 0)
		{
			return HeroInfo.HeroIdentifierNone();
		}
		
		return heroInfoList.GetRandomItem().identifier;
	}

	public List<FreeHeroInfo>                   CreateFreeHeroList                          ()
	{
		return MapController.Current.gameInfo.CreateFreeHeroInfoList(this);
	}
	
	public List<FreeHeroInfo>                   CreateFreeHeroInfoList                      ()
	{
		return MapController.Current.gameInfo.CreateFreeHeroInfoList(this);			
	}
	
	public List<HeroInfo>                       CreateHeroInfoList                          ()
	{
		return this.heroInfoDictionary.ValuesToList();
	}
	
	/// <summary>
	/// Returns heroes whose action flag equals the argument, so false lists those that have already
	/// acted.
	/// </summary>
	public List<HeroInfo>                       CreateHeroInfoListWithAction                (bool actionAvailableThisTurn)
	{
		List<HeroInfo> heroInfoListAll = CreateHeroInfoList();
		List<HeroInfo> heroInfoListToReturn = new List<HeroInfo>();
		
		foreach(HeroInfo heroInfo in heroInfoListAll)
		{
			if(heroInfo.actionAvailableThisTurn == actionAvailableThisTurn)
			{
				heroInfoListToReturn.Add(heroInfo);
			}
		}
		
		return heroInfoListToReturn;
	}

	/// <summary>
	/// Called after any change to who is stationed here or who owns the castle, so the ruler always
	/// reflects the current heroes.
	/// </summary>
	public void									UpdateRuler						()
	{
		if(HasLord())
		{
			this.heroRulerIdentifier = this.heroLordIdentifier;
		}
		else if(this.heroInfoDictionary.Count > 0)
		{
			this.heroRulerIdentifier = this.heroInfoDictionary.GetRandomKey();
		}
		else
		{
			this.heroRulerIdentifier = HeroInfo.HeroIdentifierNone();
		}
	}
	
	/// <summary>
	/// Throws KeyNotFoundException if the hero is not here, and Dictionary.Add throws if it is
	/// already at the destination. A player-ruled castle left without heroes passes to the AI, and
	/// a player-owned destination returns to player rule when this castle's lord arrives.
	/// </summary>
	public void                                 MoveHeroTo                                  (CastleInfo castleDestination, int heroIdentifier)
	{
		HeroInfo heroInfoSelected = this.heroInfoDictionary[heroIdentifier];
		
		this.heroInfoDictionary.Remove(heroIdentifier);
		
		castleDestination.heroInfoDictionary.Add(heroIdentifier, heroInfoSelected);
		
		if(OwnedByPlayer() && RuledByPlayer() && this.heroInfoDictionary.Count < 1)
		{
			SetRuleByAI();
		}
		if(castleDestination.OwnedByPlayer() && heroIdentifier == this.heroLordIdentifier)
		{
			castleDestination.SetRuleByPlayer();
		}
		
		// Both rulers are recomputed after the move, so the castle losing its ruler picks a new
		// one.
		this.UpdateRuler();
		castleDestination.UpdateRuler();

		this.eventListener.CastleInfo_Event_HeroMovedOut(heroIdentifier);
		castleDestination.eventListener.CastleInfo_Event_HeroMovedIn(heroIdentifier);
	}

	public void									MoveHeroTo					(CastleInfo castleDestination, List<int> heroIdentifierList)
	{
		foreach(int heroIdentifier in heroIdentifierList)
		{
			MoveHeroTo(castleDestination, heroIdentifier);
		}
	}

	public static int							LoyaltyMax					()
	{
		return 100;
	}

	/// <summary>
	/// Loyalty as a 0 to 1 share while it stays within 0 to LoyaltyMax.
	/// </summary>
	public float								LoyaltyRate					()
	{
		return ((float)this.parameterInfo.loyalty/(float)LoyaltyMax());
	}

	/// <summary>
	/// Growth is 2, 3 or 4 percent by setting, scaled by loyalty and truncated at each step, at
	/// least 1. Population 800 at 2 percent with loyalty 40 gives (int)(16 * 0.4) = 6.
	/// </summary>
	public int                                  PopulationGrowthPerMonth    ()
	{
		float [] rateArray = {0.02f, 0.03f, 0.04f};
		
		int amountGrowth = (int)(this.parameterInfo.population * rateArray[(int)MapController.Current.gameInfo.populationGrowth]);

		amountGrowth = (int)(amountGrowth * LoyaltyRate());

		if(amountGrowth == 0)
		{
			amountGrowth = 1;
		}

		return amountGrowth;
	}

	void                                        UpdatePopulationPerMonth    ()
	{
		this.parameterInfo.population += PopulationGrowthPerMonth();
	}
	
	/// <summary>
	/// Recruits are 10, 30 or 50 percent of population growth, a tenth of that for unowned castles,
	/// at least 1: growth 6 at 50 percent gives 3, and an unowned castle gets (int)0.3 = 0, raised
	/// to 1.
	/// </summary>
	public int                                  RecruitGrowthPerMonth       ()
	{
		float [] rateArray = {0.1f, 0.3f, 0.5f};
		
		int amountGrowth = (int)(PopulationGrowthPerMonth() * rateArray[(int)MapController.Current.gameInfo.militaryRecruitAmount]);
		
		if(!BelongToAnyKingdom())
		{
			amountGrowth = (int)(amountGrowth * 0.1f);
		}
		
		if(amountGrowth == 0)
		{
			amountGrowth = 1;
		}
		
		return amountGrowth;
	}
	
	void                                        UpdateRecruitPerMonth       ()
	{
		this.parameterInfo.recruit += RecruitGrowthPerMonth();
	}

	/// <summary>
	/// Tax and harvest are scaled by loyalty and cut to 20 percent for unowned castles; tax 40 at
	/// loyalty 50 in an unowned castle yields (int)(40 * 0.1) = 4, and low loyalty can round income
	/// down to 0.
	/// </summary>
	void                                        GetIncomePerMonth           ()
	{
		float rate = 1.0f;

		if(!BelongToAnyKingdom())
		{
			rate *= 0.2f;
		}

		rate *= LoyaltyRate();

		this.parameterInfo.gold += (int)(Tax(true) * rate);
		this.parameterInfo.food += (int)(Harvest(true) * rate);
	}

	/// <summary>
	/// Unowned castles have a 20 percent monthly chance to regain wall; the integer Range excludes
	/// its upper bound, so the gain is exactly 1.
	/// </summary>
	void                                        UpdateCastleWallPerMonth    ()
	{
		if(!BelongToAnyKingdom() && UnityEngine.Random.Range(0, 100) < 20)
		{
			this.parameterInfo.castleWall += UnityEngine.Random.Range(1, 2);
		}
	}

	/// <summary>
	/// Loss is a random 10 to 20 percent scaled by the share of battle turns fought, times 2 to 4
	/// when captured, capped at 100 percent. 15 percent over half a battle is 7.5, tripled to 22.5,
	/// so loyalty 80 drops to (int)(80 * 0.775) = 62.
	/// </summary>
	void                                        DecreaseLoyaltyByWar        (bool capturedByEnemy, int battleProcessedTurn)
	{
		float lossingLoyaltyMax = UnityEngine.Random.Range(0.1f, 0.2f);

		float rateBattleProcessed = ((float)battleProcessedTurn) / ((float)BattleManager.TotalTurnPerBattle());

		lossingLoyaltyMax *= rateBattleProcessed;

		if(capturedByEnemy)
		{
			lossingLoyaltyMax *= UnityEngine.Random.Range(2.0f, 4.0f);
		}

		if(lossingLoyaltyMax > 1.0f)
		{
			lossingLoyaltyMax = 1.0f;
		}

		this.parameterInfo.loyalty = (int)(this.parameterInfo.loyalty * (1.0f - lossingLoyaltyMax));
	}

	public int Tax(bool includeCastleEventEffect)
	{
		return Tax(this.parameterInfo.market, includeCastleEventEffect);
	}

	/// <summary>
	/// Gold is 3 percent of population times market/500, times 1, 2 or 3 by the player or enemy
	/// setting according to RuledByPlayer, and Prosperous turns x into (x + 100) * 2; at least 1.
	/// Population 5000 and market 250 at factor 1 give 75, or 350 while Prosperous.
	/// </summary>
	public int Tax(int marketValue, bool includeCastleEventEffect)
	{
		float [] amountArray = {1.0f, 2.0f, 3.0f};
		
		float amount = this.parameterInfo.population * 0.03f * marketValue/BuildValueMax();
		
		if(RuledByPlayer())
		{
			amount *= amountArray[(int)MapController.Current.gameInfo.resourceAmountPlayer];
		}
		else
		{
			amount *= amountArray[(int)MapController.Current.gameInfo.resourceAmountEnemy];
		}

		if(includeCastleEventEffect)
		{
			if(this.eventType == CastleEventGenerator.Event.Prosperous)
			{
				amount = (amount + 100) * 2;
			}
		}
		
		if(amount < 1.0f)
		{
			amount = 1.0f;
		}
		
		return (int)amount;

	}

	public int Harvest(bool includeCastleEventEffect)
	{
		return Harvest(this.parameterInfo.farm, includeCastleEventEffect);
	}

	/// <summary>
	/// Same formula as Tax with the farm value, and RichHarvest doubles (x + 100) in place of
	/// Prosperous.
	/// </summary>
	public int Harvest(int farmValue, bool includeCastleEventEffect)
	{
		float [] amountArray = {1.0f, 2.0f, 3.0f};
		
		float amount = this.parameterInfo.population * 0.03f * farmValue/BuildValueMax();
		
		if(RuledByPlayer())
		{
			amount *= amountArray[(int)MapController.Current.gameInfo.resourceAmountPlayer];
		}
		else
		{
			amount *= amountArray[(int)MapController.Current.gameInfo.resourceAmountEnemy];
		}
		
		if(includeCastleEventEffect)
		{
			if(this.eventType == CastleEventGenerator.Event.RichHarvest)
			{
				amount = (amount + 100) * 2;
			}
		}

		if(amount < 1.0f)
		{
			amount = 1.0f;
		}
		
		return (int)amount;
		
	}

	///////////////////////////////////////////////////////////////////////////////
	//	CASTLE INFO
	///////////////////////////////////////////////////////////////////////////////

	List<IXAStarNode>							linkedCastleInfoNodeList = null;
	/// <summary>
	/// Neighbor castles built from baseInfo by InitializeLinkedCastleData; null until then, and
	/// every neighbor query walks it.
	/// </summary>
	public List<CastleInfo>						linkedCastleInfoList = null;

	/// <summary>
	/// Cached path from one castle to another as returned by FindPath, with the start as the first
	/// item and the destination as the last.
	/// </summary>
	class PathToOtherCastle
	{
		public PathToOtherCastle(CastleInfo castleBegin, CastleInfo castleDestination)
		{
			this.castleInfoPath = MapPathFinder.Current.FindPath(castleBegin, castleDestination, false);
		}
		
		public CastleInfo        CastleInfoBegin()
		{
			return this.castleInfoPath.FirstItem();
		}
		
		public CastleInfo        CastleInfoDestination()
		{
			return this.castleInfoPath.LastItem();
		}
		
		public List<CastleInfo>  castleInfoPath;
	}
	
	/// <summary>
	/// One cached path per other castle, keyed by destination identifier; this castle has no entry
	/// of its own, which CreatePathTo handles separately.
	/// </summary>
	Dictionary<int, PathToOtherCastle> pathToOtherCastleDictionary = null;
	
	public List<IXAStarNode>                    IXAStarNode_LinkedNodeList                 ()
	{
		return this.linkedCastleInfoNodeList;
	}

	/// <summary>
	/// Neighbors outside this kingdom: unowned ones only if includeEmptyCastle, owned ones when
	/// includeAlliance is set or when not allied. For an unowned castle, unowned neighbors share
	/// lord 0 and are skipped as same kingdom.
	/// </summary>
	public List<CastleInfo>						CreateLinkedCastleInfoListOfEnemy				(bool includeAlliance, bool includeEmptyCastle)
	{
		List<CastleInfo> castleInfoListLinked = this.linkedCastleInfoList;
		List<CastleInfo> castleInfoListEnemy = new List<CastleInfo>();
		
		foreach(CastleInfo castleInfo in castleInfoListLinked)
		{
			if(BelongToSameKingdom(castleInfo))
			{
				continue;
			}
			
			if(!castleInfo.BelongToAnyKingdom())
			{
				if(includeEmptyCastle)
				{
					castleInfoListEnemy.Add(castleInfo);
				}
			}
			else if(includeAlliance)
			{
				castleInfoListEnemy.Add(castleInfo);
			}
			else if(!(IsAlliance(castleInfo)))
			{
				castleInfoListEnemy.Add(castleInfo);
			}
		}
		
		return castleInfoListEnemy;
	}
	
	public List<CastleInfo>						CreateLinkedCastleInfoListOfKingdom				(int lordIdentifier)
	{
		List<CastleInfo> castleInfoListLinked = this.linkedCastleInfoList;
		List<CastleInfo> castleInfoList = new List<CastleInfo>();

		foreach(CastleInfo castleInfo in castleInfoListLinked)
		{
			if(castleInfo.heroLordIdentifier == lordIdentifier)
			{
				castleInfoList.Add(castleInfo);
			}
		}
		
		return castleInfoList;
	}

	public List<CastleInfo>						CreateLinkedCastleInfoListOfKingdom				()
	{
		return this.CreateLinkedCastleInfoListOfKingdom(this.heroLordIdentifier);
	}

	/// <summary>
	/// Asks each neighbor whether its own lord is allied with the given lord, so a neighbor without
	/// a lord is never included.
	/// </summary>
	public List<CastleInfo>						CreateLinkedCastleInfoListOfAllianceOf			(int lordIdentifier)
	{
		List<CastleInfo> result = new List<CastleInfo>();

		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(castleInfo.IsAlliance(lordIdentifier))
			{
				result.Add(castleInfo);
			}
		}

		return result;
	}

	public List<CastleInfo>						CreateLinkedCastleInfoListOfAlliance				()
	{
		List<CastleInfo> castleInfoListLinked = this.linkedCastleInfoList;
		List<CastleInfo> castleInfoList = new List<CastleInfo>();
		
		foreach(CastleInfo castleInfo in castleInfoListLinked)
		{
			if(IsAlliance(castleInfo))
			{
				castleInfoList.Add(castleInfo);
			}
		}
		
		return castleInfoList;
	}

	/// <summary>
	/// Needs baseInfo and the game's castle list in place, and must run before neighbor queries or
	/// path finding use this castle.
	/// </summary>
	public void									InitializeLinkedCastleData			()
	{
		this.linkedCastleInfoList = MapController.Current.gameInfo.CreateCastleList(this.baseInfo.linkedCastleIdentifierList);
		
		this.linkedCastleInfoNodeList = new List<IXAStarNode>();
		
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			this.linkedCastleInfoNodeList.Add(castleInfo);
		}
	}

	/// <summary>
	/// Computes the paths to every other castle once and keeps them, so later path queries need no
	/// search but do not follow later map changes.
	/// </summary>
	public void									InitializePathToOtherCastlesData	()
	{
		List<CastleInfo> castleInfoList = MapController.Current.gameInfo.castleInfoDictionary.ValuesToList();
		
		castleInfoList.Remove(this);
		
		this.pathToOtherCastleDictionary = new Dictionary<int, PathToOtherCastle>();
		
		foreach(CastleInfo castleInfo in castleInfoList)
		{
			PathToOtherCastle pathToOtherCastle = new PathToOtherCastle(this, castleInfo);
			
			this.pathToOtherCastleDictionary.Add(castleInfo.identifier, pathToOtherCastle);
		}
	}
	
	/// <summary>
	/// For this castle itself CreatePathTo returns [this, this], so the next step is this castle.
	/// </summary>
	public CastleInfo							NextCastleInPathTo					(CastleInfo castleInfoDestination)
	{
		return CreatePathTo(castleInfoDestination)[1];
	}

	/// <summary>
	/// Returns a copy of the cached path so callers can edit it without changing the cache; a
	/// castle with no cached entry throws KeyNotFoundException.
	/// </summary>
	public List<CastleInfo>						CreatePathTo						(CastleInfo castleInfoDestination)
	{
		if(this.identifier == castleInfoDestination.identifier)
		{
			List<CastleInfo> path = new List<CastleInfo>();

			path.Add(this);
			path.Add(this);

			return path;
		}

		PathToOtherCastle pathToOtherCastle = this.pathToOtherCastleDictionary[castleInfoDestination.identifier];
		
		return pathToOtherCastle.castleInfoPath.Clone();
	}

	/// <summary>
	/// Counts nodes of the shortest cached path to any castle of the given lord, both ends
	/// included: a path A, B, C gives 3.
	/// </summary>
	public int									PathNodeCountToNearestCastleOfEnemyKingdom			(int lordIdentifier)
	{
		List<CastleInfo> castleInfoListEnemy = MapController.Current.gameInfo.CreateCastleListWithLord(lordIdentifier);
		
		SortedList<int, CastleInfo> result = new SortedList<int, CastleInfo>(new XComparerIntAscendingOrder());

		foreach(CastleInfo castleInfo in castleInfoListEnemy)
		{
			result.Add(this.pathToOtherCastleDictionary[castleInfo.identifier].castleInfoPath.Count, castleInfo);
		}
		
		return this.pathToOtherCastleDictionary[result.ValuesToList().FirstItem().identifier].castleInfoPath.Count;
	}

	/// <summary>
	/// Collects every castle of that lord whose cached path is as short as the nearest one.
	/// </summary>
	public List<CastleInfo>						CreateNearestCastleOfEnemyKingdom					(int lordIdentifier)
	{
		List<CastleInfo> castleInfoListEnemy = MapController.Current.gameInfo.CreateCastleListWithLord(lordIdentifier);

		SortedList<int, CastleInfo> sortedCastleInfoList = new SortedList<int, CastleInfo>(new XComparerIntAscendingOrder());
		
		foreach(CastleInfo castleInfo in castleInfoListEnemy)
		{
			sortedCastleInfoList.Add(this.pathToOtherCastleDictionary[castleInfo.identifier].castleInfoPath.Count, castleInfo);
		}
		
		List<CastleInfo> sortedCastleInfoListEnemy = sortedCastleInfoList.ValuesToList();
		List<CastleInfo> result = new List<CastleInfo>();
		
		int pathNodeCountNearest = this.pathToOtherCastleDictionary[sortedCastleInfoListEnemy.FirstItem().identifier].castleInfoPath.Count;
		
		foreach(CastleInfo castleInfo in sortedCastleInfoListEnemy)
		{
			if(this.pathToOtherCastleDictionary[castleInfo.identifier].castleInfoPath.Count != pathNodeCountNearest)
			{
				break;
			}
			
			result.Add(castleInfo);
		}
		
		return result;
	}
	
	/// <summary>
	/// Neighbors whose owned state equals the flag: true for owned, false for unowned.
	/// </summary>
	public List<CastleInfo>						CreateLinkedCastleListByOccupied				(bool occupiedByAnyLord)
	{
		List<CastleInfo> castleInfoList = new List<CastleInfo>();
		
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(castleInfo.BelongToAnyKingdom() == occupiedByAnyLord)
			{
				castleInfoList.Add(castleInfo);
			}
		}
		
		return castleInfoList;
	}

	public bool									LinkedToEmptyCastle					()
	{
		if(CreateLinkedCastleListByOccupied(false).Count > 0)
		{
			return true;
		}
		
		return false;
	}

	public List<CastleInfo>						CreateLinkedEmptyCastleList					()
	{
		return CreateLinkedCastleListByOccupied(false);
	}

	/// <summary>
	/// True for any owned neighbor with a different lord, allies included.
	/// </summary>
	public bool									LinkedToEnemyKingdom				()
	{
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(castleInfo.BelongToSameKingdom(this))
			{
				continue;
			}
			if(!castleInfo.BelongToAnyKingdom())
			{
				continue;
			}
			
			return true;
		}

		return false;
	}

	public bool									LinkedToEnemyKingdom				(int lordIdentifier)
	{
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(castleInfo.heroLordIdentifier == lordIdentifier)
			{
				return true;
			}
		}

		return false;
	}

	public bool									LinkedToEnemyKingdom				(List<int> lordIdentifierList)
	{
		foreach(int lordIdentifier in lordIdentifierList)
		{
			if(LinkedToEnemyKingdom(lordIdentifier))
			{
				return true;

			}
		}

		return false;
	}

	/// <summary>
	/// No neighbor shares this castle's lord; true when there are no neighbors.
	/// </summary>
	public bool									AllLinkedCastlesAreNotBelongToSameKingdom				()
	{
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(castleInfo.BelongToSameKingdom(this))
			{
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Every neighbor shares this castle's lord, which the army support split treats as an interior
	/// castle; true when there are no neighbors.
	/// </summary>
	public bool									AllLinkedCastlesAreBelongToSameKingdom				()
	{
		foreach(CastleInfo castleInfo in this.linkedCastleInfoList)
		{
			if(!castleInfo.BelongToSameKingdom(this))
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Covers the whole map, not only neighbors.
	/// </summary>
	public List<CastleInfo>						CreateCastleListOfKingdom						(bool includeSelf)
	{
		List<CastleInfo> result = MapController.Current.gameInfo.CreateCastleListWithLord(this.heroLordIdentifier);

		if(!includeSelf)
		{
			result.Remove(this);
		}
		
		return result;
	}
	
	public List<CastleInfo>						CreateCastleListOfEnemyKingdom						()
	{
		List<CastleInfo> result = MapController.Current.gameInfo.CreateCastleListBelongToKingdom(true);
		
		result.Remove(CreateCastleListOfKingdom(true));
		
		return result;
	}

	///////////////////////////////////////////////////////////////////////////////
	//	IO
	///////////////////////////////////////////////////////////////////////////////
	
	public void							WriteTo									(XMemoryStream memoryStream)
	{
		// The field order must match ReadFrom exactly; heroes are stored as identifiers only,
		// while baseInfo, neighbors and cached paths are rebuilt after loading.
		memoryStream.Write(SaveVersion);
		
		memoryStream.Write(this.identifier);
		
		memoryStream.Write(this.heroLordIdentifier);
		memoryStream.Write(this.heroRulerIdentifier);
		
		memoryStream.Write(this.armyInfoList);
		memoryStream.Write(this.heroInfoDictionary.KeysToList());
		
		memoryStream.Write(this.delegation);
		
		memoryStream.Write(this.actionPoint);

		memoryStream.Write((int)this.eventType);
		memoryStream.Write(this.eventTurn);
		memoryStream.Write(this.parameterInfo);
	}
	
	public void								ReadFrom								(XMemoryStream memoryStream)
	{
		// Read only to advance past the value WriteTo put first.
		int saveVersion = memoryStream.ReadInt();
		
		this.identifier = memoryStream.ReadInt();
		
		this.heroLordIdentifier = memoryStream.ReadInt();
		this.heroRulerIdentifier = memoryStream.ReadInt();

		// Taken from static data by identifier, so the identifier must be read first.
		this.baseInfo = XSingletonMonoObject<ScriptCityBase>.Instance.GetCastleBaseInfo(this.identifier);
		
		this.armyInfoList = memoryStream.ReadIXMemoryStreamSimpleObjectDerivedList<ArmyInfo>();
		// Hero identifiers are resolved against the game info being loaded, so this only works
		// while GameSaveSlot.CurrentLoadingGameInfo is set.
		this.heroInfoDictionary = HeroInfo.CreateDictionary(GameSaveSlot.CurrentLoadingGameInfo.CreateHeroInfoList(memoryStream.ReadIntList()));
		
		this.delegation = memoryStream.ReadBool();

		this.actionPoint = memoryStream.ReadInt();
		
		this.eventType = (CastleEventGenerator.Event)memoryStream.ReadInt();
		this.eventTurn = memoryStream.ReadInt();
		// A new ParameterInfo reads its own fields; linked castle lists and cached paths are not
		// restored here and need the Initialize methods.
		this.parameterInfo = new ParameterInfo();
		this.parameterInfo.ReadFrom(memoryStream);
	}
	
	/// <summary>
	/// Dictionary.Add throws ArgumentException if two castles share an identifier.
	/// </summary>
	public static Dictionary<int, CastleInfo>	CreateDictionary						(List<CastleInfo> castleInfoList)
	{
		Dictionary<int, CastleInfo> dictionary = new Dictionary<int, CastleInfo>();
		
		foreach(CastleInfo castleInfo in castleInfoList)
		{
			dictionary.Add(castleInfo.identifier, castleInfo);
		}
		
		return dictionary;
	}

	/// <summary>
	/// None and Max mark the bounds of the loop in AI_GetActionCommand, so values between them are
	/// the groups the AI tries.
	/// </summary>
	public enum AI_ActionGroup
	{
		None,
		ActionWithPlayer,
		Develop,
		Diplomacy,
		BuildArmy,
		BuildCastleWall,
		Attack,
		Support,
		FoodManagement,
		HeroManagement,
		
		Max
	}
	
	/// <summary>
	/// The layout of parameters depends on command: Castle_BuildFarm holds cost and commander,
	/// Resource_Send holds destination castle, food and gold, Military_Move holds next castle and
	/// army list, and Diplomacy_Gift holds capital, commander and gold.
	/// </summary>
	public class AI_ActionCommand
	{
		public AI_ActionCommand()
		{	}
		
		public CastleSubCommandButton.Command command;
		public object[] parameters;
	}
}
