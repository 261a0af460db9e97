/*
 * Builds the game state for a scenario, attaches it to the castle map, runs the turn and
 * post-battle bookkeeping, and turns map input into events for one listener. The parameterless
 * PrepareScenario creates a GameInfo from the scenario, hero, city and army tables, while the
 * other overload takes a GameInfo built elsewhere. Both end in PrepareMap, which registers this
 * object as the GameInfo listener and passes the castles to CastleManager. The turn methods need
 * gameInfo to be set first. Every forwarding method except OnTouch calls the listener without a
 * null check, so SetEventListener must run before those events arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : XMonoObject, GameInfo.EventListener
{
	public interface EventListener
	{
		void MapController_Event_CastleSelected(MapController mapController, CastleController castleController);
		void MapController_Event_EmptySpaceClicked(MapController controller);
		void MapController_Event_CameraAnimationFinished(MapController controller);
		void MapController_Event_GameFinished(MapController controller);
		void MapController_Event_RandomEventOccured(GameInfo gameInfo, CastleEventGenerator.CastleEvent castleEvent);
	}

	/// <summary>
	/// Set in OnAwake, so it holds the most recently awakened instance.
	/// </summary>
	public static MapController Current;

	/// <summary>
	/// The same number of action points is given to the player kingdom and the enemy kingdom when a
	/// new scenario is built.
	/// </summary>
	const int ActionPointPerTurn = 3;
	/// <summary>
	/// Largest move on each axis, in Input.mousePosition units, between press and release that
	/// still counts as a click. A press at (100,100) released at (108,95) is a click, but a release
	/// at (111,100) is not.
	/// </summary>
	const float TouchMoveLimit = 10f;

	public GameInfo gameInfo { get; private set; }

	EventListener eventListener;
	/// <summary>
	/// Written in OnUpdate on the frame the button goes down, and read by OnTouch on release.
	/// </summary>
	Vector2 touchBeginPosition;

	protected override void OnAwake()
	{
		base.OnAwake();
		Current = this;
	}

	public void SetEventListener(EventListener eventListener)
	{
		this.eventListener = eventListener;
	}

	#region Scenario
	public void PrepareScenario()
	{
		// The scenario id comes from GameSettingInfoManager, which the scenario menu fills before
		// it loads the play scene.
		int scenarioIdentifier = XSingletonMonoObject<GameSettingInfoManager>.Instance.scenarioIdentifier;
		ScriptScenario scriptScenario = XSingletonMonoObject<ScriptScenario>.Instance;

		GameInfo newGameInfo = new GameInfo();
		newGameInfo.scenarioIdentifier = scenarioIdentifier;
		newGameInfo.playerLordIdentifier = scriptScenario.PlayerLordIdentifier(scenarioIdentifier);
		// A new game starts with every tuning option at Normal.
		newGameInfo.aiAggression = GameInfo.AIAggression.Normal;
		newGameInfo.resourceAmountPlayer = GameInfo.ResourceAmount.Normal;
		newGameInfo.resourceAmountEnemy = GameInfo.ResourceAmount.Normal;
		newGameInfo.disasterFrequency = GameInfo.DisasterFrequency.Normal;
		newGameInfo.disasterOccurrentProbabilityOfCastle = GameInfo.DisasterOccurrenceProbability.Normal;
		newGameInfo.actionPointOfPlayerKingdom = ActionPointPerTurn;
		newGameInfo.actionPointOfEnemyKingdom = ActionPointPerTurn;
		newGameInfo.populationGrowth = GameInfo.PopulationGrowth.Normal;
		newGameInfo.effectOfDevelopmentCommand = GameInfo.EffectDevelopmentCommand.Normal;
		newGameInfo.gettingFoodByHunt = GameInfo.GettingFoodByHunt.Normal;
		newGameInfo.foodPrice = GameInfo.FoodPrice.Normal;
		newGameInfo.castleWallAttackPower = GameInfo.CastleWallAttackPower.Normal;
		newGameInfo.castleWallCost = GameInfo.CastleWallCost.Normal;
		newGameInfo.foodConsumptionOfArmy = GameInfo.FoodConsumptionOfArmy.Normal;
		newGameInfo.militaryRecruitAmount = GameInfo.MilitaryRecruitAmount.Normal;
		newGameInfo.militaryRecruitCost = GameInfo.MilitaryRecruitCost.Normal;
		newGameInfo.effectOfTrain = GameInfo.EffectTrain.Normal;

		// Every hero starts as Free. CreateCastleInfo later sets the heroes a city lists to
		// Normal, so this dictionary must be filled before the castles are built.
		newGameInfo.heroInfoDictionary = new Dictionary<int, HeroInfo>();
		foreach (int heroIdentifier in XSingletonMonoObject<ScriptHero>.Instance.HeroIdentifierList())
		{
			HeroInfo heroInfo = new HeroInfo();
			heroInfo.identifier = heroIdentifier;
			heroInfo.state = HeroInfo.State.Free;
			heroInfo.actionAvailableThisTurn = true;
			newGameInfo.heroInfoDictionary.Add(heroIdentifier, heroInfo);
		}

		newGameInfo.castleInfoDictionary = new Dictionary<int, CastleInfo>();
		foreach (THEKING_CITY_INFO_ORIGINAL_SCENARIO cityInfo in scriptScenario.GetCityInfoList(scenarioIdentifier))
		{
			CastleInfo castleInfo = CreateCastleInfo(cityInfo, newGameInfo);
			newGameInfo.castleInfoDictionary.Add(castleInfo.identifier, castleInfo);
			// A lord is created the first time one of its castles is met. Its flagIdentifier is
			// the number of lords that already exist, so lords are numbered 0, 1, 2 and so on in
			// the order of the city table.
			if (castleInfo.BelongToAnyKingdom() && newGameInfo.GetLordInfo(castleInfo.heroLordIdentifier) == null)
			{
				LordInfo lordInfo = new LordInfo();
				lordInfo.identifier = castleInfo.heroLordIdentifier;
				lordInfo.flagIdentifier = newGameInfo.CreateLordIdentifierList().Count;
				newGameInfo.AddLord(lordInfo);
			}
		}
		foreach (LordInfo lordInfo in newGameInfo.CreateLordInfoList())
		{
			foreach (int enemyLordIdentifier in newGameInfo.CreateEnemyLordIdentifierListOf(lordInfo.identifier))
			{
				lordInfo.GetPoliticsInfo(enemyLordIdentifier);
			}
		}

		// StartMonth has already turned the table's 1 to 12 month into the zero-based enum.
		newGameInfo.dateInfo = new DateInfo();
		newGameInfo.dateInfo.year = scriptScenario.StartYear(scenarioIdentifier);
		newGameInfo.dateInfo.month = scriptScenario.StartMonth(scenarioIdentifier);

		// gameInfo is assigned before the two GameInfo initializers and PrepareMap, because
		// PrepareMap reads it.
		this.gameInfo = newGameInfo;
		this.gameInfo.InitializeFreeHeroInfo();
		this.gameInfo.ResetInfoForNewScenario();
		PrepareMap();
	}

	public void PrepareScenario(GameInfo gameInfo)
	{
		this.gameInfo = gameInfo;
		PrepareMap();
	}

	/// <summary>
	/// Every army type gets a zero entry first, so the castle has one ArmyInfo per type before the
	/// scenario's armies are merged in.
	/// </summary>
	CastleInfo CreateCastleInfo(THEKING_CITY_INFO_ORIGINAL_SCENARIO cityInfo, GameInfo newGameInfo)
	{
		CastleInfo castleInfo = new CastleInfo();
		castleInfo.identifier = cityInfo.baseCityIdentifier;
		castleInfo.heroLordIdentifier = (int)cityInfo.ID_lord;
		castleInfo.heroRulerIdentifier = (int)cityInfo.ID_ruler;
		castleInfo.baseInfo = XSingletonMonoObject<ScriptCityBase>.Instance.GetCastleBaseInfo(cityInfo.baseCityIdentifier);

		castleInfo.armyInfoList = new List<ArmyInfo>();
		// Runs from Infantry up to, but not including, Max.
		for (ArmyInfo.Type type = ArmyInfo.Type.Infantry; type < ArmyInfo.Type.Max; type++)
		{
			castleInfo.armyInfoList.Add(new ArmyInfo(type, 0, 0));
		}
		foreach (int armyIdentifier in cityInfo.armyIdentifierList)
		{
			ArmyInfo armyInfo = XSingletonMonoObject<ScriptArmy>.Instance.CreateArmyInfo(armyIdentifier);
			ArmyInfo.Merge(castleInfo.armyInfoList, armyInfo);
		}
		foreach (ArmyInfo armyInfo in castleInfo.armyInfoList)
		{
			// Every army entry is stamped with this castle's id, including types that stay at
			// zero.
			armyInfo.castleOwnerIdentifier = castleInfo.identifier;
		}

		castleInfo.heroInfoDictionary = new Dictionary<int, HeroInfo>();
		foreach (int heroIdentifier in cityInfo.heroIdentifierList)
		{
			// The Dictionary indexer throws KeyNotFoundException if a city names a hero missing
			// from the game's hero dictionary. Add throws if the same hero appears twice in one
			// city.
			HeroInfo heroInfo = newGameInfo.heroInfoDictionary[heroIdentifier];
			heroInfo.state = HeroInfo.State.Normal;
			castleInfo.heroInfoDictionary.Add(heroIdentifier, heroInfo);
		}

		castleInfo.parameterInfo = new CastleInfo.ParameterInfo();
		castleInfo.parameterInfo.population = cityInfo.population;
		castleInfo.parameterInfo.gold = cityInfo.gold;
		castleInfo.parameterInfo.food = cityInfo.food;
		castleInfo.parameterInfo.loyalty = cityInfo.loyalty;
		castleInfo.parameterInfo.farm = cityInfo.agri;
		castleInfo.parameterInfo.market = cityInfo.comm;
		castleInfo.parameterInfo.castleWall = cityInfo.levee;

		// the player rules own castles that have heroes; AI rules the rest
		castleInfo.delegation = !(castleInfo.heroLordIdentifier == newGameInfo.playerLordIdentifier && castleInfo.heroInfoDictionary.Count > 0);
		return castleInfo;
	}

	void PrepareMap()
	{
		this.gameInfo.RegisterEventListener(this);
		CastleManager.Current.InitializeCastleControllerList(this.gameInfo.castleInfoDictionary.ValuesToList());
	}
	#endregion

	#region Turn
	/// <summary>
	/// Game state is advanced first and the AI second. Only then are the calendar and castle icons
	/// updated, so they show the new state. The player's lord card is reopened only if it is
	/// already showing, which refreshes its contents.
	/// </summary>
	public void PreProcessOfTurn()
	{
		gameInfo.PreProcessOfTurn();
		XSingletonMonoObject<LordController>.Instance.AI_PreProcessOfTurn();
		CalenderController.Current.UpdateDate(gameInfo.dateInfo);
		CastleManager.Current.UpdateIconRuledByPlayer();
		if (PlayerLordInfoCardController.Current.Active())
		{
			PlayerLordInfoCardController.Current.Open();
		}
	}

	public void PostProcessOfTurn()
	{
		gameInfo.PostProcessOfTurn();
	}

	public void PostProcessOfBattle(BattleManager battleManager)
	{
		CastleInfo castleAttacker = battleManager.castleAttacker;
		CastleInfo castleDefender = battleManager.castleDefender;
		bool attackerWin = battleManager.AttackerWin();
		int lordDefenderIdentifier = castleDefender.heroLordIdentifier;
		BattleUnit battleUnitAttacker = battleManager.BattleUnitAttacker();

		foreach (BattleUnit battleUnit in battleManager.CreateBattleUnitList())
		{
			if (!(attackerWin && battleUnit == battleUnitAttacker))
			{
				battleUnit.ReturnDataToCastle();
			}
			battleUnit.castleInfo.PostProcessOfBattleField(attackerWin && battleUnit.castleInfo == castleDefender, battleManager.turn);
		}

		if (attackerWin)
		{
			// Only a castle that belonged to a kingdom gets the run-away step. A neutral castle is
			// captured directly.
			if (castleDefender.BelongToAnyKingdom())
			{
				castleDefender.RunsAwayFromCurrentCastle();
			}
			battleUnitAttacker.ReturnDataToCastle(castleDefender);
			castleDefender.CapturedByEnemy(castleAttacker);

			// Id 0 means no lord. A defeated lord is removed once it holds no castles.
			if (lordDefenderIdentifier != 0 && gameInfo.CastleCountWithLord(lordDefenderIdentifier) == 0)
			{
				gameInfo.RemoveLord(lordDefenderIdentifier);
			}
		}

		CastleManager.Current.UpdateIconRuledByPlayer();

		// The end of the game is checked only after ownership and icons are updated.
		if (gameInfo.GameFinished())
		{
			eventListener.MapController_Event_GameFinished(this);
		}
	}
	#endregion

	#region Event
	public void OnCastleSelected(CastleController castleController)
	{
		eventListener.MapController_Event_CastleSelected(this, castleController);
	}

	public void OnCameraAnimationFinished()
	{
		eventListener.MapController_Event_CameraAnimationFinished(this);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (Input.GetMouseButtonDown(0))
		{
			touchBeginPosition = Input.mousePosition.ToVector2();
		}
	}

	// reached only when the touch selected no button (a castle is a button)
	protected override void OnTouch()
	{
		base.OnTouch();
		// Acts only on the frame the button is released, and only when a listener is set.
		if (!Input.GetMouseButtonUp(0) || eventListener == null)
		{
			return;
		}
		Vector2 touchEndPosition = Input.mousePosition.ToVector2();
		// Both axes must stay within TouchMoveLimit. A drag that moves further, such as a camera
		// pan, does not count as a click on empty space.
		if (System.Math.Abs(touchEndPosition.x - touchBeginPosition.x) <= TouchMoveLimit
			&& System.Math.Abs(touchEndPosition.y - touchBeginPosition.y) <= TouchMoveLimit)
		{
			eventListener.MapController_Event_EmptySpaceClicked(this);
		}
	}

	public void GameInfo_Event_RandomEventOccured(GameInfo gameInfo, CastleEventGenerator.CastleEvent castleEvent)
	{
		eventListener.MapController_Event_RandomEventOccured(gameInfo, castleEvent);
	}
	#endregion
}
