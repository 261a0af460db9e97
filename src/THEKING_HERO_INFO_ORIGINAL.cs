using System.Collections.Generic;

//============================================================
// 장수 정보 원본
//============================================================
public class THEKING_HERO_INFO_ORIGINAL {
    public int              identifier;             // 장수 아이디 ( 1 ~ 50, 0 은 "장수 없음" )

    public string           name;

    public List<int>        abilityList;            // 지력, 무력, 매력 ( 0 ~ 100 ), THEKING_HERO_ABILITY_TYPE 순서

    public int Ability( ScriptDefinition.THEKING_HERO_ABILITY_TYPE type ) {
        return abilityList[( int ) type];
    }
}
