/*
 * Models one troop group of a single soldier type, with its headcount, training level, commander
 * and owning castle, plus static helpers that work on lists of such groups. Combat strength builds
 * up from PowerFactor through PowerWithoutCommander to Power, scaled by settings read from
 * MapController.Current.gameInfo and by the commander's war ability fetched through ScriptHero.
 * Recruiting, training, merging and food costs draw on the same settings. WriteTo and ReadFrom
 * serialize the fields in one fixed order, and BackupAmount and RestoreAmount let a caller change
 * the amount and later roll it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Type is used as an index into several parallel arrays below (names, costs, power factors), so
/// each new Type value needs an entry in every one of them.
/// </summary>
public class ArmyInfo : IXMemoryStream
{
    public int identifier;  //SERVER
    public Type type;   //SERVER
    public int amount;   //SERVER
    public int training; //SERVER
    /// <summary>
    /// Zero means no commander; HasCommander and every commander lookup below test for that value.
    /// </summary>
    public int commanderIdentifier;  //SERVER
    public int castleOwnerIdentifier;  //SERVER

    //+++ for UI
    public int amountBackup
    {
        // Set only by BackupAmount, CopyFrom and ReadFrom; RestoreAmount writes it back into
        // amount.
        get; private set;
    }
    
    /// <summary>
    /// type defaults to Infantry (ordinal 0), and commanderIdentifier stays 0, so the group starts
    /// with no commander.
    /// </summary>
    public ArmyInfo()
    {
        amount = 0;
        training = 0;
    }

    /// <summary>
    /// The identifiers are left at 0, so the new group has no commander and no owning castle set.
    /// </summary>
    public ArmyInfo(Type type, int amount, int training)
    {
        this.type = type;
        this.amount = amount;
        this.training = training;
    }

    /// <summary>
    /// Builds an independent instance with every field copied, amountBackup included.
    /// </summary>
    public ArmyInfo( ArmyInfo armyInfoSource )
    {
        CopyFrom(armyInfoSource);
    }

    /// <summary>
    /// WriteTo writes this first; ReadFrom reads it back but does not branch on it.
    /// </summary>
    private static int SaveVersion = 1;

    public void CopyFrom(ArmyInfo armyInfoSource)
    {
        identifier = armyInfoSource.identifier;
        type = armyInfoSource.type;
        amount = armyInfoSource.amount;
        training = armyInfoSource.training;
        commanderIdentifier = armyInfoSource.commanderIdentifier;
        castleOwnerIdentifier = armyInfoSource.castleOwnerIdentifier;
        amountBackup = armyInfoSource.amountBackup;
    }

    public static string ArmyName(Type type)
    {
        // Indexed by the Type ordinal, so only the three real types are valid; Type.Max would be
        // out of range.
        string[] armyName = { "Gladiator", "Lancer", "Knight" };
        return armyName[(int)type];
    }

    public string ArmyName()
    {
        return ArmyName(type);
    }

    /// <summary>
    /// Returns new copies and leaves the source list untouched. The scaled amount is truncated,
    /// then raised to the minimum only if the source already had at least that many. Example with
    /// min 10: amount 40 at rate 0.1 gives 4, which is raised to 10; amount 8 gives 0 and stays 0.
    /// </summary>
    public static List<ArmyInfo> CreateArmyListWithAmountRate(List<ArmyInfo> armyInfoList, float rate, int newMinimumAmountIfSourceHasMoreSoldiers)
    {
        List<ArmyInfo> rateArmyInfoList = new List<ArmyInfo>();

        foreach (var armyInfo in armyInfoList)
        {
            ArmyInfo rateArmyInfo = new ArmyInfo(armyInfo);

            rateArmyInfo.amount = (int)(armyInfo.amount * rate);
            if (armyInfo.amount >= newMinimumAmountIfSourceHasMoreSoldiers && rateArmyInfo.amount < newMinimumAmountIfSourceHasMoreSoldiers)
            {
                rateArmyInfo.amount = newMinimumAmountIfSourceHasMoreSoldiers;
            }
            rateArmyInfoList.Add(rateArmyInfo);
        }

        return rateArmyInfoList;
    }

    /// <summary>
    /// Returns the first matching entry itself, not a copy, or null when no entry has that type.
    /// </summary>
    public static ArmyInfo GetArmyOfType(List<ArmyInfo> armyInfoList, Type type)
    {
        foreach (var info in armyInfoList)
        {
            if (info.type == type)
            {
                return info;
            }
        }
        return null;
    }

    public static ArmyInfo.Type GetTypeRandomly()
    {
        // The integer overload of Random.Range excludes its upper bound, so Max is never returned.
        return (ArmyInfo.Type)UnityEngine.Random.Range(0, (int)ArmyInfo.Type.Max);
    }

    /// <summary>
    /// Otherwise divides gold by the per-soldier cost and truncates. Example: a Lancer costs 2 at
    /// setting index 1, so 7 gold buys 3.
    /// </summary>
    public static int RecruitMaxAmount( Type type, int gold)
    {
        if( 0 == gold )
        {
            return 0;
        }

        return (int)( gold / RecruitCost(type) );
    }

    public static float RecruitCost(Type type)
    {
        // Cost is the base cost per type times the setting multiplier. Example: Cavalry at setting
        // index 0 costs 3 × 0.5 = 1.5.
        float[] costRateOfGameInfo = { 0.5f, 1.0f, 1.5f };
        int[] cost = { 1, 2, 3 };

        return cost[(int)type] * costRateOfGameInfo[(int)MapController.Current.gameInfo.militaryRecruitCost];
    }

    public static int RecruitLoyaltyPenalty()
    {
        return 1;
    }

    static public float PowerOfCastleWall(int castleWall)
    {
        float[] factor = { 0.5f, 0.75f, 1.0f };
        // A wall point counts as one infantry soldier scaled by the setting. Example: wall 40 at
        // setting index 1 gives 1.0 × 0.75 × 40 = 30.
        return PowerFactor(Type.Infantry) * factor[(int)MapController.Current.gameInfo.castleWallAttackPower] * castleWall;
    }

    public static float PowerFactor( Type type )
    {
        float[] factorSoldierType = { 1.0f, 1.5f, 2.0f };
        return factorSoldierType[(int)type];
    }

    public float PowerWithoutCommander()
    {
        float[] factor = { 0.3f, 0.5f, 0.7f };
        // Fully trained troops gain the whole setting bonus. Example: 100 Lancers with training 50
        // at effectOfTrain index 1 give 150 × (1 + 0.5 × 0.5) = 187.5.
        float power = amount * PowerFactor( type );

        float value = factor[(int)MapController.Current.gameInfo.effectOfTrain];
        power *= 1.0f + ((float)training / (float)TrainingMaxValue()) * value;

        return power;
    }

    static public float HungerPenaltyFactor()
    {
        return 0.1f;
    }

    public float Power( bool hasFood, bool commanderValid )
    {
        float powerValue = PowerWithoutCommander();

        float valueFactor = 1.0f; //sysvalue

        // commanderValid lets callers ignore commanders. The war ability is read as a percentage,
        // so ability 80 multiplies power by 1.8.
        if ( commanderValid && HasCommander())
        {
            powerValue *= 1.0f + (ScriptHero.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR) / 100.0f) * valueFactor;
        }

        if (false == hasFood)
        {
            // An unfed group keeps only a tenth of its power.
            powerValue *= HungerPenaltyFactor();
        }

        return powerValue;
    }

    /// <summary>
    /// Sums each group's power as if every group has food.
    /// </summary>
    public static float Power( List<ArmyInfo> armyInfoList, bool commanderValid )
    {
        float powerValue = 0;
        foreach( var armyInfo in armyInfoList )
        {
            powerValue += armyInfo.Power( true, commanderValid );
        }

        return powerValue;
    }

    public static int TotalAmount(List<ArmyInfo> armyInfoList)
    {
        int amount = 0;
        foreach (var armyInfo in armyInfoList)
        {
            amount += armyInfo.amount;
        }

        return amount;
    }

    public static bool HasCommander(List<ArmyInfo> armyInfoList)
    {
        foreach (var armyInfo in armyInfoList)
        {
            if (armyInfo.HasCommander())
            {
                return true;
            }
        }

        return false;
    }

    public static int CommandersAbilityTotal(List<ArmyInfo> armyInfoList, ScriptDefinition.THEKING_HERO_ABILITY_TYPE heroAbilityType)
    {
        int ability = 0;

        foreach (var armyInfo in armyInfoList)
        {
            ability += armyInfo.CommanderAbility(heroAbilityType);
        }

        return ability;
    }

    /// <summary>
    /// Returns 0 when no entry has a commander. Starting at -100 lets any higher ability win, and
    /// on ties the earliest commander is kept.
    /// </summary>
    public static int MaxAbilityCommanderIdentifier(List<ArmyInfo> armyInfoList, ScriptDefinition.THEKING_HERO_ABILITY_TYPE heroAbilityType)
    {
        int commanderIdentifier = 0;
        int maxAbility = -100;

        if (false == HasCommander(armyInfoList))
        {
            return commanderIdentifier;
        }

        foreach (var armyInfo in armyInfoList)
        {
            if (false == armyInfo.HasCommander())
            {
                continue;
            }

            int ability = armyInfo.CommanderAbility(heroAbilityType);
            if (ability > maxAbility)
            {
                maxAbility = ability;
                commanderIdentifier = armyInfo.commanderIdentifier;
            }
        }

        return commanderIdentifier;
    }

    public bool HasCommander()
    {
        // Any nonzero identifier counts as a commander, negative ones included.
        if (commanderIdentifier != 0)
        {
            return true;
        }

        return false;
    }

    public int CommanderAbility( ScriptDefinition.THEKING_HERO_ABILITY_TYPE heroAbilityType )
    {
        if( false == HasCommander() )
        {
            return 0;
        }

        return ScriptHero.Instance.Get(commanderIdentifier).Ability(heroAbilityType);
    }

    /// <summary>
    /// The result holds the same instances as the source, not copies.
    /// </summary>
    public static List<ArmyInfo> CreateArmyInfoList(List<ArmyInfo> armyInfoList, ArmyInfo.Type type)
    {
        List<ArmyInfo> newArmyInfoList = new List<ArmyInfo>();
        foreach (var armyInfo in armyInfoList)
        {
            if (armyInfo.type == type)
            {
                newArmyInfoList.Add(armyInfo);
            }
        }

        return newArmyInfoList;
    }

    /// <summary>
    /// Average of training weighted by headcount. Example: 10 soldiers at 100 and 30 at 60 give 25
    /// + 45 = 70. A total of zero returns 0 before any division happens.
    /// </summary>
    public static float AverageTraining(List<ArmyInfo> armyList)
    {
        float averageTraining = 0;
        int totalAmount = TotalAmount(armyList);
        bool maxTraining = true;

        if (totalAmount == 0)
        {
            return 0;
        }

        foreach (ArmyInfo army in armyList)
        {
            averageTraining += (float)army.training * army.amount / totalAmount;
            if (army.training < TrainingMaxValue())
                maxTraining = false;
        }

        // When every group is at the cap, the exact cap is returned instead of a float sum that
        // could round to just below it.
        if (maxTraining)
            return TrainingMaxValue();

        return averageTraining;
    }
        
    /// <summary>
    /// The weighted average uses integer division and truncates. Training must be computed before
    /// amount is increased, because it reads the old destination amount. Example: 10 at 50 merged
    /// with 30 at 90 gives 3200 / 40 = 80. The source is not changed.
    /// </summary>
    public static void Merge(ArmyInfo armyDestination, ArmyInfo armySource)
    {
        int totalAmount = armyDestination.amount + armySource.amount;
        if (totalAmount == 0)
        {
            armyDestination.training = 0;
        }
        else
        {
            armyDestination.training =
                (armyDestination.training * armyDestination.amount
                + armySource.training * armySource.amount) / totalAmount;
        }

        armyDestination.amount += armySource.amount;
    }

    /// <summary>
    /// Merges into the first list entry of the same type, as found by GetArmyOfType.
    /// </summary>
    public static void Merge(List<ArmyInfo> armyInfoList, ArmyInfo armyInfoToMerge)
    {
        ArmyInfo armyInfo = GetArmyOfType(armyInfoList, armyInfoToMerge.type);
        Merge(armyInfo, armyInfoToMerge);
    }

    public void Merge(ArmyInfo armyInfo)
    {
        Merge(this, armyInfo);
    }

    public static List<int> CommanderIdentifierList(List<ArmyInfo> armyInfoList)
    {
        List<int> commanderIdentifierList = new List<int>();

        foreach (var armyInfo in armyInfoList)
        {
            if (false == armyInfo.HasCommander())
            {
                continue;
            }

            commanderIdentifierList.Add(armyInfo.commanderIdentifier);
        }

        return commanderIdentifierList;
    }

    public static List<ArmyInfo> CreateArmyInfoListWithSoldiersBiggerThan(List<ArmyInfo> armyInfoList, int valueMin)
    {
        List<ArmyInfo> armyInfoListBigger = new List<ArmyInfo>();

        foreach (var armyInfo in armyInfoList)
        {
            // Keeps only entries strictly above valueMin.
            if (armyInfo.amount <= valueMin)
            {
                continue;
            }

            armyInfoListBigger.Add(armyInfo);
        }

        return armyInfoListBigger;
    }

    public static List<ArmyInfo> CreateArmyInfoListSortedByPower(List<ArmyInfo> armyInfoList, bool commanderValid)
    {
        // Keys are power values held in ascending order; reversing the values puts the strongest
        // group first.
        SortedList<float, ArmyInfo> armyInfoSortedList = new SortedList<float, ArmyInfo>(new XComparerFloatAscendingOrder());

        foreach (var armyInfo in armyInfoList)
        {
            armyInfoSortedList.Add(armyInfo.Power(true, commanderValid), armyInfo);
        }

        return armyInfoSortedList.ValuesToList().CloneReversed();
    }

    public void BackupAmount()
    {
        amountBackup = amount;
    }

    public void RestoreAmount()
    {
        amount = amountBackup;
    }

    public static void Train(List<ArmyInfo> armyInfoList, int cost, int commanderIdentifier)
    {
        foreach (var armyInfo in armyInfoList)
        {
            armyInfo.Train(cost, commanderIdentifier);
        }
    }

    public static int TrainingMaxValue()
    {
        return 100;
    }

    public static int TrainCostMax()
    {
        return 100;
    }

    /// <summary>
    /// The commander passed in is used, not this group's own commanderIdentifier. The base gain of
    /// 5 rises by up to 50% at TrainCostMax and by half the commander's war percentage. Example:
    /// cost 100 and ability 80 give 5 × 1.5 × 1.4 = 10.5, so training rises by 10, capped at 100.
    /// </summary>
    public void Train(int cost, int commanderIdentifier)
    {
        float value = 5.0f; //sysvalue

        float factor = 0.5f;
        value *= (1.0f + ((float)cost / (float)TrainCostMax()) * factor);

        if (commanderIdentifier != 0)
        {
            float abilityFactor = 0.5f;

            value *= 1.0f + (ScriptHero.Instance.Get(commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR) / 100.0f) * abilityFactor;
        }

        training += (int)value;
        if (training >= TrainingMaxValue())
        {
            training = TrainingMaxValue();
        }
    }

    public static List<ArmyInfo> CreateNewArmyInfoListEmpty()
    {
        List<ArmyInfo> newArmyInfoList = new List<ArmyInfo>();
        // Builds one zeroed entry per type, in enum order.
        for (Type type = Type.Infantry; type < Type.Max; type++)
        {
            newArmyInfoList.Add(new ArmyInfo(type, 0, 0));
        }

        return newArmyInfoList;
    }

    public static List<ArmyInfo> CreateNewArmyInfoList(List<ArmyInfo> sourceArmyInfoList)
    {
        List<ArmyInfo> newArmyInfoList = new List<ArmyInfo>();
        foreach (var info in sourceArmyInfoList)
        {
            // Each entry is copied, so changes to the result do not reach the source.
            newArmyInfoList.Add(new ArmyInfo(info));
        }

        return newArmyInfoList;
    }

    public static int ConsumeFoodPerTurn(int armyAmount)
    {
        float[] rate = { 0.5f, 1.0f, 1.5f };

        // Headcount per turn is truncated to a whole number before the rate is applied, and the
        // result is floored at 1 even for zero soldiers. Example with 10 turns: 55 soldiers at
        // rate 1.5 give 5 × 1.5 = 7.5, so 7.
        float foodConsumption = (int)((float)armyAmount / (float)BattleManager.TotalTurnPerBattle()) * rate[(int)MapController.Current.gameInfo.foodConsumptionOfArmy];
        if (foodConsumption < 1)
        {
            foodConsumption = 1;
        }

        return (int)foodConsumption;
    }

    public static int ConsumeFoodPerBattle(int armyAmount)
    {
        // Because the floor of 1 applies per turn, any army costs at least one food per turn of
        // the battle.
        return ConsumeFoodPerTurn(armyAmount) * BattleManager.TotalTurnPerBattle();
    }
    
    public void WriteTo(XMemoryStream memoryStream)
    {
        // The field order here must match ReadFrom exactly.
        memoryStream.Write(SaveVersion);

        memoryStream.Write(identifier);
        memoryStream.Write((int)type);
        memoryStream.Write(amount);
        memoryStream.Write(training);
        memoryStream.Write(commanderIdentifier);
        memoryStream.Write(castleOwnerIdentifier);

        memoryStream.Write(amountBackup);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        // Reading the version keeps the stream position aligned with what WriteTo wrote.
        int version = memoryStream.ReadInt();

        identifier = memoryStream.ReadInt();
        type = (Type)memoryStream.ReadInt();
        amount = memoryStream.ReadInt();
        training = memoryStream.ReadInt();
        commanderIdentifier = memoryStream.ReadInt();
        castleOwnerIdentifier = memoryStream.ReadInt();

        amountBackup = memoryStream.ReadInt();
    }

    /// <summary>
    /// Max is a count used as an exclusive bound in loops and random draws, not a real soldier
    /// type.
    /// </summary>
    public enum Type
    {
        Infantry = 0,
        Lancer,
        Cavalry,
        Max
    }
}
