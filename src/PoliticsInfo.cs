/*
 * Tracks how one lord regards another: a friendship score clamped to 0–100 and a count of alliance
 * months left. LordInfo keeps one record per other lord, calls Update to decay both, and saves
 * them through WriteTo/ReadFrom, which must keep the same field order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoliticsInfo : IXMemoryStream
{
    public int targetLordIdentifier;
    public int friendship;
    public int remainingAlliance;

    public PoliticsInfo()
    {

    }

    #region IXMemoryStream

    static int SaveVersion = 1;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(SaveVersion);
        memoryStream.Write(targetLordIdentifier);
        memoryStream.Write(friendship);
        memoryStream.Write(remainingAlliance);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int saveVersion = memoryStream.ReadInt();

        targetLordIdentifier = memoryStream.ReadInt();
        friendship = memoryStream.ReadInt();
        remainingAlliance = memoryStream.ReadInt();
    }

    #endregion

    public PoliticsInfo(int targetLordIdentifier)
    {
        this.targetLordIdentifier = targetLordIdentifier;
        friendship = 0;
        remainingAlliance = 0;
    }

    /// <summary>
    /// Each call removes one alliance month (stopping at 0) and one friendship point (floored at
    /// 0), so an 18-month alliance ends after 18 calls.
    /// </summary>
    public void Update()
    {
        if (remainingAlliance > 0)
            --remainingAlliance;


        --friendship;

        if (friendship < 0)
            friendship = 0;
    }

    public static int FriendshipPenaltyWithLordCanceledAllyWithOtherLord()
    {
        return -MaxFriendship() / 2;
    }

    public static int FriendshipPenaltyWhenAlly()
    {
        return -30;
    }

    public static int AllianceMonth()
    {
        return 18;
    }

    public static int MaxFriendship()
    {
        return 100;
    }

    /// <summary>
    /// Negative values act as decreases; the result is clamped to 0–100, so 95 plus 10 gives 100.
    /// </summary>
    public void IncreaseFriendship(int value)
    {
        this.friendship += value;

        if (this.friendship < 0)
            this.friendship = 0;

        if (this.friendship > MaxFriendship())
            this.friendship = MaxFriendship();
    }

    /// <summary>
    /// Only an active alliance can break, and only when friendship is under 30% of the maximum; the
    /// chance is then about one minus that rate, so friendship 20 gives rate 0.2 and roughly an 80%
    /// chance.
    /// </summary>
    public bool TryCancelAlly()
    {
        if (this.remainingAlliance == 0)
            return false;

        if (FriendshipRate() < 0.3f && UnityEngine.Random.Range(0f, 1f) > FriendshipRate())
            return true;

        return false;
    }

    public void CancelAlly()
    {
        this.friendship = 0;
        this.remainingAlliance = 0;
    }

    /// <summary>
    /// Forming an alliance costs 30 friendship, clamped at 0, before the counter is set to 18
    /// months; friendship 25 becomes 0.
    /// </summary>
    public void Ally()
    {
        IncreaseFriendship(FriendshipPenaltyWhenAlly());
        this.remainingAlliance = AllianceMonth();
    }

    public static Dictionary<int, PoliticsInfo> CreateDictionary(List<PoliticsInfo> politicsInfoList)
    {
        Dictionary<int, PoliticsInfo> dictionary = new Dictionary<int, PoliticsInfo>();
        foreach (PoliticsInfo info in politicsInfoList)
        {
            dictionary.Add(info.targetLordIdentifier, info);
        }
        return dictionary;
    }

    public float RemainingAllianceRate()
    {
        return (float)remainingAlliance / (float)AllianceMonth();
    }

    public float FriendshipRate()
    {
        return (float)friendship / (float)MaxFriendship();
    }
}
