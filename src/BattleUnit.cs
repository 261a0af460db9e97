/*
 * One castle's side of a battle: the armies, food and optional wall it takes into the fight.
 * Construction records backup amounts and then subtracts the troops, the commanders' hero entries
 * and the food from the castle, so the castle data stays debited while the battle runs.
 * AddCastleWall moves the castle's whole wall value across in the same way. RestoreData resets the
 * unit to its backup, and ReturnDataToCastle merges what remains back into a castle. Incoming
 * damage wears down the wall first and then hits one random army.
 */
#region Using
using System.Collections.Generic;

#endregion Using

/// <summary>
/// 전투시 자신의 진영이 된다.
/// 1인칭 건물
/// 
/// 방어성벽이 추가 되었다.
/// 
/// </summary>
public class BattleUnit
{
    public BattleUnit(CastleInfo castleInfo, List<ArmyInfo> armyInfoList, int food)
    {
        Initialize(castleInfo, armyInfoList, food);
    }

    public List<ArmyInfo> armyInfoList { get; private set; }

    public CastleInfo castleInfo { get; private set; }

    public int foodRemaining { get; private set; }

    public bool hasCommander { get; private set; }

    /// <summary>
    /// The commander with the highest War ability among the armies; 0 means no army has a
    /// commander.
    /// </summary>
    public int generalCommanderIdentifier { get; private set; }

    public int commandersTotalWar { get; private set; }

    // 전투 하기 위해 가져간 식량 원본
    public int foodOriginal { get; private set; }

    // 방어 성벽 관련
    public bool hasCastleWall { get; private set; }

    // 현재 성벽수치
    public int castleWall { get; private set; }

    // 성벽 원본 저장용
    public int castleWallOriginal;

    private void Initialize(CastleInfo castleInfo, List<ArmyInfo> armyInfoList, int food)
    {
        this.castleInfo = castleInfo;

        this.armyInfoList = armyInfoList;
        foodRemaining = food;

        generalCommanderIdentifier = ArmyInfo.MaxAbilityCommanderIdentifier(armyInfoList, ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR);
        if (generalCommanderIdentifier == 0)
            hasCommander = false;
        else
            hasCommander = true;

        commandersTotalWar = ArmyInfo.CommandersAbilityTotal(armyInfoList, ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR);

        hasCastleWall = false;
        castleWall = 0;
        castleWallOriginal = 0;

        // The backup runs before anything is taken from the castle and records the amounts and
        // food as chosen. The wall is still 0 at this point.
        BackupData();
        BringDataFromCastle();
    }

    public void AddCastleWall()
    {
        hasCastleWall = true;
        castleWall = castleInfo.parameterInfo.castleWall;
        // The wall backup is set here because BackupData ran in Initialize before a wall existed.
        castleWallOriginal = castleWall;

        // 성벽 가져가시는군
        castleInfo.parameterInfo.castleWall -= castleWall;
    }

    private void BringDataFromCastle()
    {
        foreach (var item in armyInfoList)
        {
            // 병력 가져가시는군
            castleInfo.GetArmyInfo(item.type).amount -= item.amount;

            // 커맨더 데이터 가져가시는군
            if (item.HasCommander())
                castleInfo.heroInfoDictionary.Remove(item.commanderIdentifier);
        }

        // 식량 가져가시는군
        castleInfo.parameterInfo.food -= foodRemaining;
    }

    // 전투 끝나고 돌려 줄 유닛
    public void ReturnDataToCastle(CastleInfo castleInfo)
    {
        // Returns the current, possibly damaged amounts, food and wall rather than the backed-up
        // ones.
        castleInfo.Merge(armyInfoList, true);
        castleInfo.parameterInfo.food += foodRemaining;
        castleInfo.parameterInfo.castleWall += castleWall;
    }

    public void ReturnDataToCastle()
    {
        ReturnDataToCastle(castleInfo);
    }

    private void BackupData()
    {
        foreach (var item in armyInfoList)
        {
            item.BackupAmount();
        }

        foodOriginal = foodRemaining;
        castleWallOriginal = castleWall;
    }

    public void RestoreData()
    {
        foreach (var item in armyInfoList)
        {
            item.RestoreAmount();
        }
        foodRemaining = foodOriginal;
        castleWall = castleWallOriginal;
    }

    public int ArmyAmount()
    {
        return ArmyInfo.TotalAmount(armyInfoList);
    }

    public void ConsumeFood()
    {
        // Food is clamped at 0, so it never goes negative.
        foodRemaining -= ArmyInfo.ConsumeFoodPerTurn(ArmyAmount());
        if (foodRemaining <= 0)
            foodRemaining = 0;
    }

    public float Power()
    {
        float result = 0f;

        bool hasFood = true;
        // Because ConsumeFood clamps at 0, this equality check is enough to detect that the food
        // has run out.
        if (foodRemaining == 0)
            hasFood = false;

        foreach (var item in armyInfoList)
        {
            result += item.Power(hasFood, true);
        }

        if (hasCastleWall)
            result += ArmyInfo.PowerOfCastleWall(castleWall);

        return result;
    }

    public int AliveArmyListCount()
    {
        return CreateAliveArmyList().Count;
    }

    private List<ArmyInfo> CreateAliveArmyList()
    {
        List<ArmyInfo> result = new List<ArmyInfo>();

        foreach (var item in armyInfoList)
        {
            // While a wall still stands, every army counts as alive, even one with 0 soldiers.
            if (item.amount > 0 || (hasCastleWall && castleWall > 0))
                result.Add(item);
        }

        return result;
    }

    // 공격 받음
    public void GetDamage(float power, bool applyHungerPenalty)
    {
        // Damage is a tenth of the incoming power, truncated. Example: power 250 gives 25; a wall
        // of 10 absorbs 10, drops to 0, and 15 is left for an army.
        int damageEachArmy = (int)(power * 0.1f);

        // 성벽이 있으면 먼저 공격 받음
        if (hasCastleWall && castleWall > 0)
        {
            if (castleWall >= damageEachArmy)
            {
                castleWall -= damageEachArmy;
                damageEachArmy = 0;
            }
            else
            {
                damageEachArmy -= castleWall;
                castleWall = 0;
            }
        }

        List<ArmyInfo> itemList = CreateAliveArmyList();
        // With no alive army, any damage the wall did not absorb is dropped.
        if (itemList.Count == 0)
            return;

        ArmyInfo item = itemList.GetRandomItem();
        // 굶은 유닛 추가 피해
        if (applyHungerPenalty && foodRemaining <= 0)
            damageEachArmy += (int)(item.amount * ArmyInfo.HungerPenaltyFactor());

        item.amount -= damageEachArmy;
        if (item.amount <= 0)
            item.amount = 0;
    }

    public bool OwnedByPlayer()
    {
        return castleInfo.OwnedByPlayer();
    }
}
