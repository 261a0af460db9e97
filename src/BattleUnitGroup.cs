/*
 * One side of a battle, attack or defense, made of BattleUnits from several castles. Clear sets
 * the side and main castle and rebuilds the list of allied castles that may send reinforcements.
 * Add registers a unit, gives the defender's castle its wall, and removes that castle from the
 * candidates. Attack spends this group's total power on the target in random chunks, one per alive
 * enemy army, and then makes every unit eat. AddReinforcePossible allows more units while fewer
 * than three are present and candidates remain.
 */
#region Using
using System.Collections.Generic;
#endregion Using

public class BattleUnitGroup
{
    public enum Action
    {
        Attack,
        Defense,
    }

    public BattleUnitGroup(BattleManager battleManager)
    {
        this.battleManager = battleManager;
        battleUnitList = new List<BattleUnit>();
    }

    public BattleManager battleManager { get; private set; }

    public List<BattleUnit> battleUnitList { get; private set; }

    public List<CastleInfo> castleReinforceCandidatesList { get; private set; }

    public BattleUnitGroup.Action action { get; private set; }

    // 준비 완료 여부
    public bool prepareFinished;

    // 우리팀 메인 성
    public CastleInfo castleMain;

    // 팀의 대장
    public int LordIdentifier()
    {
        // Uses the lord of the first unit's castle.
        return battleUnitList.FirstItem().castleInfo.heroLordIdentifier;
    }

    public void Clear(BattleUnitGroup.Action action, CastleInfo castleMain, CastleInfo enemyCastleMain)
    {
        this.castleMain = castleMain;
        this.action = action;

        // The candidate list is rebuilt before the units are cleared, using the castleMain and
        // action that were just assigned.
        InitializeReinforceCandidatesCastleList(enemyCastleMain);
        battleUnitList.Clear();
    }

    public void RemoveReinforceCandidatesCastleList(List<CastleInfo> castleListToRemoveFromCandidatesCastleList)
    {
        castleReinforceCandidatesList.Remove(castleListToRemoveFromCandidatesCastleList);
    }

    private void InitializeReinforceCandidatesCastleList(CastleInfo enemyCastleMain)
    {
        castleReinforceCandidatesList = new List<CastleInfo>();

        // A castle that belongs to no kingdom gets an empty candidate list.
        if (castleMain.BelongToAnyKingdom() == false)
            return;

        if (action == BattleUnitGroup.Action.Attack)
            // 동맹 중에서 공격자에게 길이 연결 되어 있는 도시들을 모두 가져온다.
            castleReinforceCandidatesList = castleMain.CreateAttackUnionCastleListLinkedToTarget(enemyCastleMain, false, true, false);
        else
            // 동맹 중에서 방어자로 길이 연결 되어 있는 도시들을 모두 가져온다.
            castleReinforceCandidatesList = castleMain.CreateDefenseUnionCastleListLinkedFromTarget(enemyCastleMain, false, true, false);
    }

    public void Add(BattleUnit battleUnit)
    {
        battleUnitList.Add(battleUnit);

        // 성을 가진 사람을 공격한다면
        if (battleUnit.castleInfo.identifier == battleManager.castleDefender.identifier)
            battleUnit.AddCastleWall();

        castleReinforceCandidatesList.Remove(battleUnit.castleInfo);
    }

    public int AliveArmyListCount()
    {
        int result = 0;

        foreach (BattleUnit item in battleUnitList)
        {
            result += item.AliveArmyListCount();
        }

        return result;
    }

    public int ArmyAmount()
    {
        int result = 0;

        foreach (var item in battleUnitList)
        {
            result += item.ArmyAmount();
        }

        return result;
    }

    private void ConsumeFood()
    {
        foreach (BattleUnit item in battleUnitList)
        {
            item.ConsumeFood();
        }
    }

    public void Attack(BattleUnitGroup target)
    {
        DoDamage(target);
        // Food is eaten after the damage, so this turn's power is calculated with the food held
        // before eating.
        ConsumeFood();
    }

    public BattleUnit BattleUnitWithCastleWall()
    {
        foreach (var item in battleUnitList)
        {
            if (item.hasCastleWall)
                return item;
        }
        return null;
    }

    private void DoDamage(BattleUnitGroup target)
    {
        float power = Power();

        // 적이 남아 있는 동안 조각을 냄
        int aliveUntis = target.AliveArmyListCount();
        // Power is split by the number of alive armies, not units. Example: power 100 against 4
        // alive armies gives 25 per share, and each hit is a random 12.5 to 25. If the target has
        // no alive armies, the loop is skipped and all the power goes to the final hit.
        float damagePartialSplit = power / target.AliveArmyListCount();
        while (aliveUntis > 0)
        {
            // 0.5 ~ 1.0f사이 데미지 주기
            float damage = UnityEngine.Random.Range(damagePartialSplit * 0.5f, damagePartialSplit);
            power -= damage;
            aliveUntis -= 1;

            DoDamageSplit(target, damage);
        }

        // Whatever the random hits left over is dealt in one last hit, so the total dealt equals
        // the group's power.
        if (power > 0)
        {
            DoDamageSplit(target, power);
        }
    }

    private void DoDamageSplit(BattleUnitGroup target, float damagePower)
    {
        // While any target unit's wall stands, every share goes to that unit.
        BattleUnit unitWithCastle = target.BattleUnitWithCastleWall();

        // 성벽이 있으면
        if (unitWithCastle != null && unitWithCastle.castleWall > 0)
            DoDamgeToTarget(unitWithCastle, damagePower);
        // 없으면 성벽 유닛이 아니다
        else
        {
            DoDamageToRandomTarget(target, damagePower);
        }
    }

    public float Power()
    {
        float result = 0f;

        foreach (var item in battleUnitList)
        {
            result += item.Power();
        }

        return result;
    }

    private void DoDamageToRandomTarget(BattleUnitGroup target, float power)
    {
        List<BattleUnit> itemList = target.CreateAliveBattleUnitList();
        if (itemList.Count == 0)
            return;

        BattleUnit item = itemList.GetRandomItem();
        DoDamgeToTarget(item, power);
    }

    private void DoDamgeToTarget(BattleUnit unitTarget, float power)
    {
        if (unitTarget != null)
            unitTarget.GetDamage(power, false);
    }

    private List<BattleUnit> CreateAliveBattleUnitList()
    {
        List<BattleUnit> result = new List<BattleUnit>();

        foreach (var item in battleUnitList)
        {
            // A unit counts as alive here only by its soldier count; a standing wall does not
            // count, unlike in BattleUnit's alive-army list.
            if (item.ArmyAmount() > 0)
                result.Add(item);
        }

        return result;
    }

    public List<CastleInfo> CreateCastleInfoList()
    {
        List<CastleInfo> result = new List<CastleInfo>();
        foreach (var item in battleUnitList)
        {
            result.Add(item.castleInfo);
        }
        return result;
    }

    public bool PlayerTeam()
    {
        foreach (var item in battleUnitList)
        {
            if (item.OwnedByPlayer())
                return true;
        }
        return false;
    }

    public void RestoreData()
    {
        foreach (BattleUnit item in battleUnitList)
        {
            item.RestoreData();
        }
    }

    public void ReturnDataToCastle()
    {
        foreach (BattleUnit item in battleUnitList)
        {
            item.ReturnDataToCastle();
        }
    }

    public bool HasBattleUnitOf(CastleInfo castleInfo)
    {
        foreach (BattleUnit item in battleUnitList)
        {
            if (item.castleInfo == castleInfo)
                return true;
        }
        return false;
    }

    public bool MainCastleInfoReady()
    {
        return HasBattleUnitOf(castleMain);
    }

    public bool AddReinforcePossible()
    {
        // Requires fewer than three units and at least one remaining candidate castle.
        if (castleReinforceCandidatesList.Count > 0 && battleUnitList.Count < 3)
            return true;

        return false;
    }

    public bool ReinforceCandidatesContainPlayersAllianceCastle()
    {
        foreach (var item in castleReinforceCandidatesList)
        {
            // Alliance is checked against the player lord stored in the global MapController.
            if (item.IsAlliance(MapController.Current.gameInfo.playerLordIdentifier))
                return true;
        }
        return false;
    }

    public bool ReinforceCandidatesContainPlayersCastle()
    {
        foreach (var item in castleReinforceCandidatesList)
        {
            if (item.OwnedByPlayer())
                return true;
        }
        return false;
    }
}
