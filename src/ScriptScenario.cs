/*
 * Loads two tables on awake: the scenarios, then each scenario's starting city states. Scenarios
 * must be read first, because every city row is attached to its scenario through Get. The public
 * accessors look up a scenario by id. For an unknown id Get logs an error and returns null, and
 * the accessor then throws NullReferenceException. MapController and the scenario menu read all
 * their scenario data through these accessors.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
// ScriptScenario : 시나리오와 시나리오별 도시 상황 정보
//============================================================
public class ScriptScenario : XSingletonMonoObject<ScriptScenario> {

    private class ScenarioInfo {
        public int          identifier;
        public string       name;
        public int          startYear;
        public int          startMonth;                 // 1 ~ 12
        public int          playerLordIdentifier;
        public List<THEKING_CITY_INFO_ORIGINAL_SCENARIO>    cityInfoList = new List<THEKING_CITY_INFO_ORIGINAL_SCENARIO>();
    }

    // mythScript
    private MythScript                      mythScript;

    // 시나리오 정보 사전
    private Dictionary<int, ScenarioInfo>   scenarioInfoDictionary;

    //============================================================
    public List<int> ScenarioIdentifierList() {
        // Returns a new list of the ids, in the dictionary's enumeration order.
        return new List<int>( scenarioInfoDictionary.Keys );
    }

    public string ScenarioName( int scenarioIdentifier ) {
        return Get( scenarioIdentifier ).name;
    }

    public int PlayerLordIdentifier( int scenarioIdentifier ) {
        return Get( scenarioIdentifier ).playerLordIdentifier;
    }

    public int StartYear( int scenarioIdentifier ) {
        return Get( scenarioIdentifier ).startYear;
    }

    public DateInfo.MONTH StartMonth( int scenarioIdentifier ) {
        // Converts the stored 1 to 12 month to the zero-based enum, so 1 becomes 0 and 12 becomes
        // 11.
        return ( DateInfo.MONTH ) ( Get( scenarioIdentifier ).startMonth - 1 );
    }

    public List<THEKING_CITY_INFO_ORIGINAL_SCENARIO> GetCityInfoList( int scenarioIdentifier ) {
        // Returns the scenario's own list rather than a copy, so any change to it changes the
        // loaded data.
        return Get( scenarioIdentifier ).cityInfoList;
    }

    private ScenarioInfo Get( int scenarioIdentifier ) {

        ScenarioInfo    scenarioInfo;
        scenarioInfoDictionary.TryGetValue( scenarioIdentifier, out scenarioInfo );

        if ( scenarioInfo == null )
            Debug.LogError( "ScriptScenario.Get( int scenarioIdentifier ), scenarioIdentifier is not valid -> " + scenarioIdentifier );

        return scenarioInfo;
    }

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Initialize();
    }

    private void Initialize() {
        scenarioInfoDictionary = new Dictionary<int, ScenarioInfo>();

        mythScript = new MythScript();
        mythScript.Initialize( XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile( "theking_scenario_data.a3d" ) );

        for ( int i = 0; i < mythScript.DataCount(); i ++ ) {
            int     index = 0;

            ScenarioInfo    scenarioInfo = new ScenarioInfo();

            // Column order: id, name cut to 32 characters, start year, start month, player lord
            // id.
            scenarioInfo.identifier = mythScript.GetDataUInt16( i, index );              index ++;

            scenarioInfo.name = mythScript.GetDataString( i, index, 32 );                index ++;

            scenarioInfo.startYear = mythScript.GetDataInt( i, index );                  index ++;

            // Parsed as a signed byte and widened to int.
            scenarioInfo.startMonth = mythScript.GetDataInt8( i, index );                index ++;

            scenarioInfo.playerLordIdentifier = mythScript.GetDataUInt16( i, index );    index ++;

            scenarioInfoDictionary.Add( scenarioInfo.identifier, scenarioInfo );
        }

        // The scenario table's reader is replaced by one for the city table.
        mythScript = new MythScript();
        mythScript.Initialize( XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile( "theking_city_scenario_data.a3d" ) );

        for ( int i = 0; i < mythScript.DataCount(); i ++ ) {
            int     index = 0;

            int     scenarioIdentifier = mythScript.GetDataUInt16( i, index );          index ++;

            THEKING_CITY_INFO_ORIGINAL_SCENARIO     cityInfo = new THEKING_CITY_INFO_ORIGINAL_SCENARIO();

            cityInfo.scenarioCityIdentifier = mythScript.GetDataUInt16( i, index );     index ++;
            cityInfo.baseCityIdentifier     = mythScript.GetDataUInt16( i, index );     index ++;

            // The enum names only 0 (no hero), so any other id is kept as its plain number.
            cityInfo.ID_lord  = ( ScriptDefinition.THEKING_HERO_ID ) mythScript.GetDataUInt16( i, index );   index ++;
            cityInfo.ID_ruler = ( ScriptDefinition.THEKING_HERO_ID ) mythScript.GetDataUInt16( i, index );   index ++;

            // Five hero slots and five army slots, with empty slots written as 0 and dropped.
            // Slots 12, 7, 0, 0, 0 give the list [12, 7].
            cityInfo.heroIdentifierList = NonZeroList( mythScript.GetDataUInt16Array( i, index, 5 ) );      index += 5;
            cityInfo.armyIdentifierList = NonZeroList( mythScript.GetDataUInt16Array( i, index, 5 ) );      index += 5;

            // Nine integer columns follow in order: population, gold, food, rate, loyalty, agri,
            // comm, levee, tax.
            cityInfo.population = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.gold       = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.food       = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.rate       = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.loyalty    = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.agri       = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.comm       = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.levee      = mythScript.GetDataInt( i, index );        index ++;
            cityInfo.tax        = mythScript.GetDataInt( i, index );        index ++;

            Get( scenarioIdentifier ).cityInfoList.Add( cityInfo );

        } // for ( int i = 0; i < mythScript.DataCount(); i ++ ) { // end

    }

    /// <summary>
    /// Keeps the order of the non-zero ids and returns a new list, leaving the input unchanged.
    /// </summary>
    private static List<int> NonZeroList( List<int> identifierList ) {
        List<int>   list = new List<int>();
        foreach ( int identifier in identifierList ) {
            if ( identifier != 0 )
                list.Add( identifier );
        }
        return list;
    }

} // public class ScriptScenario : XSingletonMonoObject<ScriptScenario> { // end
