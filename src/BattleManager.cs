/*
 * Holds the rules of one battle between a left and a right BattleUnitGroup, indexed by
 * UnitLocation. InitializeBattle must run first: it picks the attacking side from the castles'
 * screen x positions, clears both groups and resets turn and winner. The Add overloads then place
 * units into the groups. Each ProcessAttack call lets one side strike the other, checks for a
 * beaten side and swaps the striker, counting a turn every two strikes until the limit ends the
 * battle. The remaining methods answer questions about the result and the units involved.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleManager {
    /// <summary>
    /// Max is the side count; it sizes the group list and wraps NextLocation.
    /// </summary>
    public enum UnitLocation {
        Left,
        Right,
        Max
    }
    public enum Winner {
        None,
        Left,
        Right
    }
    public List<BattleUnitGroup> battleUnitGroupList { get; private set; }
    public int turn { get; private set; }
    public bool battleFinished { get; private set; }

    public CastleInfo castleAttacker { get; private set; }
    public CastleInfo castleDefender { get; private set; }
    public UnitLocation locationAttacker { get; private set; }
    public UnitLocation locationDefender { get; private set; }
    public UnitLocation locationFirstAttacker { get; private set; }
    public UnitLocation locationNextAttacker { get; private set; }
    public Winner winner { get; private set; }

    public BattleManager () {
        battleUnitGroupList = new List<BattleUnitGroup> ();
        for (int i = 0; i < (int)UnitLocation.Max; i++) {
            BattleUnitGroup unitGroup = new BattleUnitGroup (this);
            battleUnitGroupList.Add (unitGroup);
        }
    }

    public BattleUnitGroup GetBattleUnitGroup(UnitLocation location) {
        return battleUnitGroupList [(int)location];
    }

    public BattleUnitGroup GetBattleUnitGroupAttacker () {
        return GetBattleUnitGroup (locationAttacker);
    }

    public BattleUnitGroup GetBattleUnitGroupDefender () {
        return GetBattleUnitGroup (locationDefender);
    }

	/// <summary>
	/// Compares with ==, so any castle other than the attacker, even an unrelated one, yields the
	/// defender group.
	/// </summary>
	public BattleUnitGroup GetBattleUnitGroupOfMainCastle (CastleInfo castleMain) {
		if (castleMain == castleAttacker) {
			return GetBattleUnitGroupAttacker ();
		} else {
			return GetBattleUnitGroupDefender ();
		}
	}

	public BattleUnitGroup GetBattleUnitGroupRelatedWith (CastleInfo castleInfo) {
		// A castle in the same kingdom as the attacking main castle, or allied with it, maps to
		// the attacker group; every other castle maps to the defender group.
		if (GetBattleUnitGroupAttacker ().castleMain.BelongToSameKingdom (castleInfo) || GetBattleUnitGroupAttacker ().castleMain.IsAlliance (castleInfo)) {
			return GetBattleUnitGroupAttacker ();
		} else {
			return GetBattleUnitGroupDefender ();
		}
	}

	public void InitializeBattle(CastleInfo castleAttacker, CastleInfo castleDefender) {
		this.castleAttacker = castleAttacker;
		this.castleDefender = castleDefender;
		// The castle with the smaller display_x is on the left. The defender takes the other side
		// and strikes first, because both the first and the next attacker start at the defender's
		// location.
		locationAttacker = RelativeLocationOfAttacker (this.castleAttacker, this.castleDefender);
		locationDefender = NextLocation (locationAttacker);
		locationFirstAttacker = locationDefender;
		locationNextAttacker = locationDefender;
		GetBattleUnitGroupAttacker ().Clear (BattleUnitGroup.Action.Attack, this.castleAttacker, this.castleDefender);
		GetBattleUnitGroupDefender ().Clear (BattleUnitGroup.Action.Defense, this.castleDefender, this.castleAttacker);
		turn = 0;
		battleFinished = false;
		winner = Winner.None;
	}

	public void Add (BattleUnit battleUnit) {
		// A unit joins the attackers when its castle has the attacking castle's lord, or when it
		// belongs to a kingdom and is allied with the attacking castle; all others go to the
		// defenders.
		if (battleUnit.castleInfo.heroLordIdentifier == castleAttacker.heroLordIdentifier || (battleUnit.castleInfo.BelongToAnyKingdom () && battleUnit.castleInfo.IsAlliance(castleAttacker))) {
			GetBattleUnitGroupAttacker ().Add (battleUnit);
		} else {
			GetBattleUnitGroupDefender ().Add (battleUnit);
		}
	}

	public BattleUnit Add (UnitLocation unitLocation, CastleInfo castleInfo, List<ArmyInfo> armyInfoList, int food) {
		BattleUnit battleUnit = new BattleUnit (castleInfo, armyInfoList, food);
		GetBattleUnitGroup(unitLocation).Add (battleUnit);
		return battleUnit;
    }

    public void Add(UnitLocation unitLocation, BattleUnit battleUnit) {
        GetBattleUnitGroup(unitLocation).Add(battleUnit);
    }

    public void Add(UnitLocation unitLocation, List<BattleUnit> battleUnitList) {
        foreach (BattleUnit unit in battleUnitList) {
            Add(unitLocation, unit);
        }
    }

    public Winner ProcessWholeBattleAutomatically(bool justForSimulation) {
        // The loop ends because ProcessAttack sets battleFinished at the turn limit even without a
        // winner, so at most 20 attacks run with a limit of 10.
        while (!battleFinished) {
            ProcessAttack();
        }

		// For a simulation, each group runs RestoreData before ReturnDataToCastle, in that order.
		if (justForSimulation) {
            foreach (BattleUnitGroup battleUnitGroup in battleUnitGroupList) {
                battleUnitGroup.RestoreData();
                battleUnitGroup.ReturnDataToCastle();
            }
        }

        return winner;
    }

    public static UnitLocation NextLocation(UnitLocation currentLocation) {
        // Wraps over the two sides: Left (0) gives (0+1)%2 = 1, Right, and Right (1) gives 0,
        // Left.
        return (UnitLocation)(((int)currentLocation + 1) % (int)UnitLocation.Max);
    }

    public void ProcessAttack () {
		GetBattleUnitGroup(locationNextAttacker).Attack(GetBattleUnitGroup(NextLocation(locationNextAttacker)));
        // A side loses when its army is zero and it either has no unit with a wall or that wall is
        // at 0 or below. The left side is checked first, so it decides the result if both sides
        // meet the test.
        if (GetBattleUnitGroup(UnitLocation.Left).ArmyAmount() == 0 &&
            (GetBattleUnitGroup(UnitLocation.Left).BattleUnitWithCastleWall() == null || GetBattleUnitGroup(UnitLocation.Left).BattleUnitWithCastleWall().castleWall <= 0)) {
            winner = Winner.Right;
            battleFinished = true;
        } else if (GetBattleUnitGroup(UnitLocation.Right).ArmyAmount() == 0 &&
            (GetBattleUnitGroup(UnitLocation.Right).BattleUnitWithCastleWall() == null || GetBattleUnitGroup(UnitLocation.Right).BattleUnitWithCastleWall().castleWall <= 0)) {
            winner = Winner.Left;
            battleFinished = true;
        }

        locationNextAttacker = NextLocation(locationNextAttacker);

        // A turn counts when striking comes back to the first attacker: with Right first, Right
        // and then Left strike, and turn goes from 0 to 1. At turn 10 the battle ends, and winner
        // stays None if no side lost.
        if (locationNextAttacker == locationFirstAttacker) {
			turn++;
			if (turn >= TotalTurnPerBattle ()) {
				battleFinished = true;
			}
        }
    }

    public static int TotalTurnPerBattle() {
        return 10;
    }

    public static bool FoodIsEnoughForBattle (int armyAmount, int food) {
        if (food >= FoodNeededForBattle(armyAmount)) {
            return true;
        }
        return false;
    }

    public static int FoodNeededForBattle(int armyAmount) {
        // Food for the whole battle is the per-turn consumption times 10 turns, so 5 per turn
        // needs 50.
        return ArmyInfo.ConsumeFoodPerTurn(armyAmount) * TotalTurnPerBattle();
    }

	public static UnitLocation RelativeLocationOfAttacker (CastleInfo castleAttacker, CastleInfo castleDefender) {
		// An equal display_x puts the attacker on the right.
		if (castleAttacker.baseInfo.display_x < castleDefender.baseInfo.display_x) {
			return UnitLocation.Left;
		} else {
			return UnitLocation.Right;
		}
	}

	public bool ReinforceExists () {
		if (CreateReinforceBattleUnitList (UnitLocation.Left).Count > 0 || CreateReinforceBattleUnitList(UnitLocation.Right).Count > 0) {
			return true;
		} else {
			return false;
		}
	}

	public List<BattleUnit> ReinforceBattleUnitList () {
		List<BattleUnit> result = CreateReinforceBattleUnitList (UnitLocation.Left);
		result.Add (CreateReinforceBattleUnitList (UnitLocation.Right));
		return result;
	}

	/// <summary>
	/// ReinforceExists and CreateReinforceCastleList build on this per-side list; the combined
	/// lists put the left entries before the right ones.
	/// </summary>
	public List<BattleUnit> CreateReinforceBattleUnitList (UnitLocation unitLocation) {
		List<BattleUnit> result = GetBattleUnitGroup (unitLocation).battleUnitList.Clone ();
		result.RemoveFirstItem ();
		return result;
	}

	public List<BattleUnit> CreateReinforceBattleUnitList () {
		List<BattleUnit> result = CreateReinforceBattleUnitList (UnitLocation.Left);
		result.Add (CreateReinforceBattleUnitList (UnitLocation.Right));
		return result;
	}

	public List<CastleInfo> CreateReinforceCastleList () {
		List<BattleUnit> battleUnitList = CreateReinforceBattleUnitList ();
		List<CastleInfo> result = new List<CastleInfo> ();
		foreach (var unit in battleUnitList) {
			result.Add (unit.castleInfo);
		}
		return result;
	}

	public bool WinnerIsPlayer () {
		// No winner counts as not a player win.
		if (winner == Winner.None) {
			return false;
		} else if (winner == Winner.Left) {
			return GetBattleUnitGroup (UnitLocation.Left).PlayerTeam ();
		} else {
			return GetBattleUnitGroup (UnitLocation.Right).PlayerTeam ();
		}
	}

	public List<BattleUnit> CreateBattleUnitList () {
		List<BattleUnit> result = new List<BattleUnit> ();
		// Left units come before right units, which sets the search order in BattleUnitOf.
		result.Add (GetBattleUnitGroup (UnitLocation.Left).battleUnitList, GetBattleUnitGroup (UnitLocation.Right).battleUnitList);
		return result;
	}

	public List<CastleInfo> CreateRelatedCastleList () {
		List<BattleUnit> battleUnitList = CreateBattleUnitList ();
		List<CastleInfo> result = new List<CastleInfo> ();
		foreach (var unit in battleUnitList) {
			result.Add (unit.castleInfo);
		}
		return result;
	}

	public BattleUnit BattleUnitOf (CastleInfo castleInfo) {
		List<BattleUnit> battleUnitList = CreateBattleUnitList ();
		foreach (var unit in battleUnitList) {
			// Matches by castle identifier and returns the first hit, or null when no unit comes
			// from that castle.
			if (unit.castleInfo.identifier == castleInfo.identifier) {
				return unit;
			}
		}
		return null;
	}

	public BattleUnit BattleUnitAttacker () {
		return BattleUnitOf (castleAttacker);
	}

	public BattleUnit BattleUnitDefender () {
		return BattleUnitOf (castleDefender);
	}

	public void ReturnDataToCastle (List<BattleUnit> battleUnitList) {
		foreach (var battleUnit in battleUnitList) {
			battleUnit.ReturnDataToCastle ();
		}
	}

	public bool DefenderWin () {
		// When no side won, AttackerWin is false, so a battle that ends at the turn limit counts
		// as a defender win.
		return !AttackerWin();
	}

	public bool AttackerWin () {
		if (winner == Winner.None) {
			return false;
		} else if (winner == Winner.Left) {
			// The winning side counts as the attacker when its group's main castle has the
			// attacking castle's identifier.
			return GetBattleUnitGroup (UnitLocation.Left).castleMain.identifier == castleAttacker.identifier;
		} else {
			return GetBattleUnitGroup (UnitLocation.Right).castleMain.identifier == castleAttacker.identifier;
		}
	}

    /// <summary>
    /// True only when every group reports prepareFinished.
    /// </summary>
    public bool BattleUnitGroupPrepareFinished() {
        foreach (var item in battleUnitGroupList) {
            if (!item.prepareFinished) {
                return false;
            }
        }
        return true;
    }

    public bool HasPlayer() {
        foreach (var item in battleUnitGroupList) {
            if (item.PlayerTeam()) {
                return true;
            }
        }
        return false;
    }
}
