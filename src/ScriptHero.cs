/*
 * Loads the hero table from streaming assets on awake. Each row becomes a
 * THEKING_HERO_INFO_ORIGINAL stored by identifier. A row holds an identifier, a name cut to 32
 * characters, and three ability values.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
// ScriptHero
//============================================================
public class ScriptHero : XSingletonMonoObject<ScriptHero> {

    // 버퍼 스트림 : 스크립트 통째로 메모리에 올림
    private XMemoryStream                   scriptBufferStream;

    // mythScript
    private MythScript                      mythScript;

    // 장수 정보 사전 ( 0 은 "장수 없음" )
    private Dictionary<int, THEKING_HERO_INFO_ORIGINAL>     heroInfoDictionary;

    //============================================================
    // 장수 아이디 목록 ( "장수 없음" 제외 )
    public List<int> HeroIdentifierList() {
        // Ids that HeroInfo.HeroIdentifierValid rejects are left out. The order follows the
        // dictionary's enumeration.
        List<int>   heroIdentifierList = new List<int>();
        foreach ( int identifier in heroInfoDictionary.Keys ) {
            if ( HeroInfo.HeroIdentifierValid( identifier ) )
                heroIdentifierList.Add( identifier );
        }
        return heroIdentifierList;
    }

    public THEKING_HERO_INFO_ORIGINAL Get( int identifier ) {

        THEKING_HERO_INFO_ORIGINAL      heroInfo;
        // For an unknown id TryGetValue leaves heroInfo null, so the error is logged and null is
        // returned.
        heroInfoDictionary.TryGetValue( identifier, out heroInfo );

        if ( heroInfo == null )
            Debug.LogError( "ScriptHero.Get( int identifier ), identifier is not valid -> " + identifier );

        return heroInfo;
    }

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Initialize();
    }

    private void Initialize() {
        scriptBufferStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile( "theking_hero_data.a3d" );

        mythScript = new MythScript();
        mythScript.Initialize( scriptBufferStream );

        heroInfoDictionary = new Dictionary<int, THEKING_HERO_INFO_ORIGINAL>();

        int     dataCount   = mythScript.DataCount();

        for ( int i = 0; i < dataCount; i ++ ) {
            int     index = 0;

            THEKING_HERO_INFO_ORIGINAL      heroInfo = new THEKING_HERO_INFO_ORIGINAL();

            heroInfo.identifier = mythScript.GetDataUInt16( i, index );                  index ++;

            heroInfo.name = mythScript.GetDataString( i, index, 32 );                    index ++;

            // The three ability columns are read into one list in column order, and the index then
            // skips past all three.
            heroInfo.abilityList = mythScript.GetDataUInt16Array( i, index, 3 );         index += 3;

            // Add throws ArgumentException if two rows share an identifier.
            heroInfoDictionary.Add( heroInfo.identifier, heroInfo );

        } // for ( int i = 0; i < dataCount; i ++ ) { // end

    }

} // public class ScriptHero : XSingletonMonoObject<ScriptHero> { // end
