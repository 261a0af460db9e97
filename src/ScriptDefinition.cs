//============================================================
// ScriptDefinition : 스크립트 테이블의 값 정의
//============================================================
public class ScriptDefinition {

    // HeroInfo.AbilityName 순서 : Intelligence, Power, Charm
    public enum THEKING_HERO_ABILITY_TYPE {
        THEKING_HERO_ABILITY_TYPE_INT = 0,
        THEKING_HERO_ABILITY_TYPE_WAR,
        THEKING_HERO_ABILITY_TYPE_CHARM,
    }

    public enum THEKING_CITY_CASTLE_SIZE {
        THEKING_CITY_CASTLE_SIZE_SMALL = 1,
        THEKING_CITY_CASTLE_SIZE_MIDDLE,
        THEKING_CITY_CASTLE_SIZE_LARGE,
    }

    // 장수 아이디 ( 1 ~ 50, 0 은 없음 )
    public enum THEKING_HERO_ID {
        THEKING_HERO_ID_NONE = 0,
    }

    // ArmyInfo.Type 과 같은 순서
    public enum THEKING_ARMY_TYPE {
        THEKING_ARMY_TYPE_INFANTRY = 0,
        THEKING_ARMY_TYPE_LANCER,
        THEKING_ARMY_TYPE_CAVALRY,
        THEKING_ARMY_TYPE_MAX,
    }

}
