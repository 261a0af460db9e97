/*
 * Loads the base city table from theking_city_base_data.a3d when the singleton wakes and keeps it
 * in a dictionary keyed by city ID. Each row supplies the name, castle size, up to five linked
 * cities and a map position. GetCastleBaseInfo reads one entry through Get and copies its fields
 * into a CastleInfo.BaseInfo, and CityCount reports how many entries were loaded.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
public class THEKING_CITY_INFO_ORIGINAL_BASE {
    public int                  ID;

    public string               name;

    public ScriptDefinition.THEKING_CITY_CASTLE_SIZE         sizeCastle;             // 성의 크기( 1 : 소성, 2 : 중성, 3 : 대성 )

    public List<int>                    linkedCityList;

    public int                  display_x;          // 크기 확대, 축소를 고려한 x 위치  

    public int                  display_y;          // 크기 확대, 축소를 고려한 y 위치  
}

//============================================================
public class ScriptCityBase : XSingletonMonoObject<ScriptCityBase> {

    // 버퍼 스트림 : 스크립트 통째로 메모리에 올림
    private XMemoryStream                   scriptBufferStream;

    // mythScript
    private MythScript                      mythScript;

    // 기본 정보 사전
    private Dictionary<int, THEKING_CITY_INFO_ORIGINAL_BASE>    cityBaseInfoDictionary;

    //============================================================
    public int CityCount() {
        // Counts the distinct IDs loaded, since the dictionary holds one entry per ID.
        return cityBaseInfoDictionary.Count;
    }

    public CastleInfo.BaseInfo GetCastleBaseInfo( int identifier ) {

        // Get returns null for an unknown identifier, so the identifier must exist in the table.
        THEKING_CITY_INFO_ORIGINAL_BASE     original = Get( identifier );

        CastleInfo.BaseInfo     baseInfo = new CastleInfo.BaseInfo();
        baseInfo.identifier                   = original.ID;
        baseInfo.name                         = original.name;
        baseInfo.sizeCastle                   = original.sizeCastle;
        baseInfo.linkedCastleIdentifierList   = original.linkedCityList;

        baseInfo.display_x                    = original.display_x;
        baseInfo.display_y                    = original.display_y;

        return baseInfo;
    }

    public THEKING_CITY_INFO_ORIGINAL_BASE Get( int identifier ) {

        THEKING_CITY_INFO_ORIGINAL_BASE     baseInfo;
        // TryGetValue leaves baseInfo null on a miss, which triggers the error log and the null
        // return.
        cityBaseInfoDictionary.TryGetValue( identifier, out baseInfo );

        if ( baseInfo == null )
            Debug.LogError( "ScriptCityBase.Get( int identifier ), identifier is not valid -> " + identifier );

        return baseInfo;
    }

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Initialize();
    }

    private void Initialize() {
        scriptBufferStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile( "theking_city_base_data.a3d" );

        mythScript = new MythScript();
        mythScript.Initialize( scriptBufferStream );

        cityBaseInfoDictionary = new Dictionary<int, THEKING_CITY_INFO_ORIGINAL_BASE>();

        int     dataCount   = mythScript.DataCount();

        for ( int i = 0; i < dataCount; i ++ ) {
            int     index = 0;

            THEKING_CITY_INFO_ORIGINAL_BASE     cityBaseInfo = new THEKING_CITY_INFO_ORIGINAL_BASE();

            // Column 0 is the ID; the columns must be read in file order.
            cityBaseInfo.ID = mythScript.GetDataUInt16( i, index );                      index ++;

            // Column 1 is a string read with length 32.
            cityBaseInfo.name = mythScript.GetDataString( i, index, 32 );                index ++;

            cityBaseInfo.sizeCastle = ( ScriptDefinition.THEKING_CITY_CASTLE_SIZE ) mythScript.GetDataInt( i, index ); index ++;

            cityBaseInfo.linkedCityList = new List<int>();
            // Columns 3 to 7 hold five linked city IDs, and the first zero ends the list. Example:
            // 3, 7, 0, 9, 0 gives [3, 7], and the 9 after the zero is dropped. Afterwards index
            // skips all five columns.
            List<int>   linkedCity = mythScript.GetDataUInt16Array( i, index, 5 );
            foreach ( int link in linkedCity ) {
                if ( link != 0 )
                    cityBaseInfo.linkedCityList.Add( link );
                else
                    break;
            }
            index   += 5;

            cityBaseInfo.display_x = mythScript.GetDataUInt16( i, index );               index ++;

            // The stored y is flipped against 640, e.g. a raw 100 becomes 540.
            cityBaseInfo.display_y = 640 - mythScript.GetDataUInt16( i, index );         index ++;

            // Dictionary.Add throws if two rows share an ID, which stops the load.
            cityBaseInfoDictionary.Add( cityBaseInfo.ID, cityBaseInfo );

        } // for ( int i = 0; i < dataCount; i ++ ) { // end

    }

}
