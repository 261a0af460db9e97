/*
 * Loads the army table from theking_army_data.a3d through XStreamingAssetsInfoManager when the
 * singleton wakes. The whole file goes into a memory stream, MythScript parses it, and each row
 * becomes a THEKING_ARMY_INFO_ORIGINAL in armyInfoList. Get finds a row by identifier, and
 * CreateArmyInfo turns a row into a runtime ArmyInfo. Lookups need OnAwake to have run first,
 * since armyInfoList is built only there.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
// Data Structure
//============================================================

public class THEKING_ARMY_INFO_ORIGINAL {
    public int         identifier;                     // 부대 아이디(동맹 부대는 0)

    public ScriptDefinition.THEKING_ARMY_TYPE     type;           // 보병, 궁병, 기병

    public int         level;                          // 숙련도 ( 1 ~ 100 )

    public int         exp;                            // 경험치 ( 0 ~ 100 )

    public int         amount;                         // 병사 수 ( 장마때문에 음수가 되어서 unsigned 안 됨 )

    public int         training;                       // 훈련도 ( 0 ~ 100 )
}

//============================================================
// ScriptArmy
//============================================================
public class ScriptArmy : XSingletonMonoObject<ScriptArmy> {

    // 버퍼 스트림 : 스크립트 통째로 메모리에 올림
    private XMemoryStream                    scriptBufferStream;

    // mythScript
    private MythScript                       mythScript;

    // 부대 정보
    private List<THEKING_ARMY_INFO_ORIGINAL>     armyInfoList;

    //============================================================
    public ArmyInfo CreateArmyInfo( int identifier ) {

        // Expects an identifier that is present in the table; Get returns null for any other.
        THEKING_ARMY_INFO_ORIGINAL  data = Get( identifier );

        ArmyInfo    armyInfo = new ArmyInfo();
        armyInfo.identifier = data.identifier;
        // The two type enums are converted by numeric value, so they must share numbering. Level
        // and exp are not copied into ArmyInfo.
        armyInfo.type       = ( ArmyInfo.Type ) data.type;
        armyInfo.amount     = data.amount;
        armyInfo.training   = data.training;

        return armyInfo;
    }

    public THEKING_ARMY_INFO_ORIGINAL Get( int identifier ) {
        // Linear search in load order, so with duplicate identifiers the first row wins. A miss
        // logs an error and returns null.
        foreach ( THEKING_ARMY_INFO_ORIGINAL armyInfo in armyInfoList ) {
            if ( armyInfo.identifier == identifier ) {
                return armyInfo;
            }
        }

        Debug.LogError( "ScriptArmy.Get( int identifier ), identifier is not valid -> " + identifier );
        return null;
    }

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Initialize();
    }

    private void Initialize() {
        scriptBufferStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile( "theking_army_data.a3d" );

        mythScript = new MythScript();
        mythScript.Initialize( scriptBufferStream );

        armyInfoList = new List<THEKING_ARMY_INFO_ORIGINAL>();

        int     dataCount   = mythScript.DataCount();

        // Columns are read in a fixed order, with index advancing by one each time: 0 identifier,
        // 1 type, 2 level, 3 exp, 4 amount, 5 training. Reordering these reads without changing
        // the file would put values into the wrong fields.
        for ( int i = 0; i < dataCount; i ++ ) {
            int     index = 0;

            // The record comes from AddEmptyData and is filled in place.
            THEKING_ARMY_INFO_ORIGINAL  armyInfo = armyInfoList.AddEmptyData();

            armyInfo.identifier = mythScript.GetDataUInt16( i, index ); index ++;

            armyInfo.type       = ( ScriptDefinition.THEKING_ARMY_TYPE ) mythScript.GetDataInt( i, index ); index ++;

            armyInfo.level      = mythScript.GetDataInt8( i, index ); index ++;

            armyInfo.exp        = mythScript.GetDataInt16( i, index ); index ++;

            armyInfo.amount     = mythScript.GetDataInt16( i, index ); index ++;

            armyInfo.training   = mythScript.GetDataInt8( i, index ); index ++;
        }


    } // private void Initialize() { // end

} // public class ScriptArmy : XSingletonMonoObject<ScriptArmy> { // end
