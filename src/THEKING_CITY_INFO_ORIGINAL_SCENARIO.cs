using UnityEngine;
using System.Collections.Generic;

//============================================================
// Data Structure
//============================================================

// 도시 상황 정보 원본
public class THEKING_CITY_INFO_ORIGINAL_SCENARIO {
    public int         scenarioCityIdentifier;         // 시나리오 도시 아이디
    public int         baseCityIdentifier;             // "태행산맥-진"인데, "진"에 해당하는 아이디

    public ScriptDefinition.THEKING_HERO_ID         ID_lord;              // 성주

    public ScriptDefinition.THEKING_HERO_ID         ID_ruler;             // 지역유력자

    /// <summary>
    /// Zero entries are empty slots, not hero identifiers, so skip them before looking up heroes.
    /// </summary>
    public List<int>    heroIdentifierList;              // 장수가 있으면 address, 없으면 0

    /// <summary>
    /// Zero entries are likewise empty slots here, so skip them before looking up armies.
    /// </summary>
    public List<int>    armyIdentifierList;              // address, 0이면 없음

    // 도시에 구조화 되어 있는 정보
    public int         population;                     // 초기 인구
    public int         gold;                           // 초기 금액
    public int         food;                           // 초기 식량

    public int         rate;                           // 민심( 0 ~ 100 )

    public int         loyalty;                        // 유형

    public int         agri;                           // current 2014.03.22 : 농업 생산량
    public int         comm;                           // current 2014.03.22 : 상업 생산량

    public int         levee;                          // current 2014.03.22 : 수조
    public int         tax;                            // current 2014.03.22 : 세금
}
