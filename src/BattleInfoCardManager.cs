/*
 * Runs the on-screen battle between two columns of info cards. An Open overload resets every card,
 * sets the BattleManager and fills cards from its unit groups. StartBattle then lays out the
 * occupied cards and fills in the lord faces, turn text and slot backgrounds. OnUpdate runs one
 * attack every 1.5 seconds until the manager reports the battle finished. After that it waits
 * another 1.5 seconds, tells the listener and stops updating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoCardManager : XMonoObject {
    public interface EventListener {
        void BattleInfoCardManager_Event_Finished (BattleInfoCardManager battleInfoCardManager, BattleManager battleManager);
    }

	public static BattleInfoCardManager Current;
    public GameObject[] battleInfoCardArrayLeft;
    public GameObject[] battleInfoCardArrayRight;
    public Sprite backgroundSpriteForSlotNormal;
    public Sprite backgroundSpriteForSlotDefenseCastle;

    /// <summary>
    /// Built in OnAwake in the same order as the slot arrays, so list index equals slot index.
    /// </summary>
    List<BattleInfoCardController> battleInfoCardControllerListLeft;
    List<BattleInfoCardController> battleInfoCardControllerListRight;
    EventListener eventListener;

    float currentTurnShowTime;
    BattleManager battleManager;
    /// <summary>
    /// This is set once the finished event fires, so the event fires once per battle; Initialize
    /// clears it again.
    /// </summary>
    bool doNotUpdate;

    protected override void OnAwake () {
        base.OnAwake ();
        Current = this;

        battleInfoCardControllerListLeft = new List<BattleInfoCardController> ();
        foreach (GameObject slot in battleInfoCardArrayLeft) {
            battleInfoCardControllerListLeft.Add (slot.GetComponent<BattleInfoCardController> ());
        }

        battleInfoCardControllerListRight = new List<BattleInfoCardController> ();
        foreach (GameObject slot in battleInfoCardArrayRight) {
            battleInfoCardControllerListRight.Add (slot.GetComponent<BattleInfoCardController> ());
        }
        Close ();
    }

    protected override void OnUpdate () {
        base.OnUpdate ();

        if (doNotUpdate) {
            return;
        }

        currentTurnShowTime += Time.deltaTime;
        // The timer restarts after each attack, so the final attack stays on screen for a full 1.5
        // seconds before the finished event.
        if (!battleManager.battleFinished) {
            if (currentTurnShowTime >= 1.5f) {
                ProcessAttack ();
                currentTurnShowTime = 0.0f;
            }
        } else {
            if (currentTurnShowTime >= 1.5f) {
                if (eventListener != null) {
                    eventListener.BattleInfoCardManager_Event_Finished (this, battleManager);
                }
                doNotUpdate = true;
            }
        }
    }

    public void RegisterEventListener (EventListener eventListener) {
        this.eventListener = eventListener;
    }

    /// <summary>
    /// Shared reset for the Open overloads that take arguments: it hides every card and rearms the
    /// update loop, and leaves setting the battle manager to the caller.
    /// </summary>
    void Initialize () {
        Active (true);

        currentTurnShowTime = 0.0f;
        foreach (BattleInfoCardController controller in battleInfoCardControllerListLeft) {
            controller.Close ();
        }

        foreach (BattleInfoCardController controller in battleInfoCardControllerListRight) {
            controller.Close ();
        }

        doNotUpdate = false;
    }

    public void Open (BattleManager battleManager) {
        Initialize ();
        this.battleManager = battleManager;

        Add(BattleManager.UnitLocation.Left, battleManager.GetBattleUnitGroup(BattleManager.UnitLocation.Left));
        Add(BattleManager.UnitLocation.Right, battleManager.GetBattleUnitGroup(BattleManager.UnitLocation.Right));
    }

	/// <summary>
	/// Starts a fresh manager with no cards shown; units are then added one at a time through the
	/// Add overload that takes armies and food.
	/// </summary>
	public void Open (CastleController castleAttacker, CastleController castleDefender) {
		Initialize ();
		battleManager = new BattleManager ();
		battleManager.InitializeBattle (castleAttacker.castleInfo, castleDefender.castleInfo);
	}

	/// <summary>
	/// Only reactivates the view; the existing manager, cards and update flag stay as they are.
	/// </summary>
	public void Open () {
		Active (true);
    }

	public void Add (BattleManager.UnitLocation location, BattleUnitGroup battleUnitGroup) {
		int index = 0;
		// Cards are filled from slot 0 in list order, so the occupied slots are the leading ones,
		// which Reposition relies on.
		foreach (BattleUnit battleUnit in battleUnitGroup.battleUnitList) {
			Add (location, index, battleUnit);
			index++;
		}
	}

	public void Add (BattleManager.UnitLocation location, int slotIndex, BattleUnit battleUnit) {
		if (location == BattleManager.UnitLocation.Left) {
            // The card's castle controller comes from the unit's castle info through
            // GetEventListenerAs. The slot index must fall within that side's card list, or the
            // indexer throws.
            battleInfoCardControllerListLeft[slotIndex].Open(battleUnit.castleInfo.GetEventListenerAs<CastleController>(), battleUnit);
        } else {
			battleInfoCardControllerListRight[slotIndex].Open(battleUnit.castleInfo.GetEventListenerAs<CastleController>(), battleUnit);
        }
    }

    public void Add(BattleManager.UnitLocation location, CastleController castleController, List<ArmyInfo> armyInfoList, int food) {
		// The new card's slot is the unit count before the add; with two units already present,
		// the new unit lands in slot 2.
		int index = battleManager.GetBattleUnitGroup (location).battleUnitList.Count;
		BattleUnit battleUnit = battleManager.Add (location, castleController.castleInfo, armyInfoList, food);
		Add (location, index, battleUnit);
    }

    /// <summary>
    /// Layout and backgrounds only consider cards that are active at this point, so units added
    /// later get neither.
    /// </summary>
    public void StartBattle () {
		Reposition (battleInfoCardControllerListLeft);
		Reposition (battleInfoCardControllerListRight);
		UpdateLordFace ();
		UpdateTurnContent ();
		UpdateSlotBackgroundSprite ();
    }

    public void Close () {
        Active (false);
    }

	void UpdateSlotBackgroundSprite () {
		foreach (BattleInfoCardController cardController in battleInfoCardControllerListLeft) {
			if (!cardController.Active ()) {
				continue;
			}

			// The card whose castle controller matches the defending castle's gets the defense
			// background; every other active card gets the normal one.
			if (battleManager.castleDefender.GetEventListenerAs<CastleController> () == cardController.castleController) {
				cardController.transform.FindChild ("Background").GetComponent<Image> ().sprite = backgroundSpriteForSlotDefenseCastle;
			} else {
				cardController.transform.FindChild ("Background").GetComponent<Image> ().sprite = backgroundSpriteForSlotNormal;
			}
		}

		foreach (BattleInfoCardController cardController in battleInfoCardControllerListRight) {
			if (!cardController.Active ()) {
				continue;
			}

			if (battleManager.castleDefender.GetEventListenerAs<CastleController> () == cardController.castleController) {
				cardController.transform.FindChild ("Background").GetComponent<Image> ().sprite = backgroundSpriteForSlotDefenseCastle;
			} else {
				cardController.transform.FindChild ("Background").GetComponent<Image> ().sprite = backgroundSpriteForSlotNormal;
			}
		}
	}

	/// <summary>
	/// This assumes at least three slots per side. One active card moves to the midpoint of slots 0
	/// and 2. Two active cards move to the midpoints of slots 0 and 1 and of slots 1 and 2. Any
	/// other count puts the first three cards back at their original positions.
	/// </summary>
	void Reposition (List<BattleInfoCardController> controllerList) {
		int validCount = ValidSlotCount (controllerList);
		if (validCount == 1) {
			controllerList [0].PositionMiddleOf (controllerList[0], controllerList[2]);
		} else if (validCount == 2) {
			controllerList [0].PositionMiddleOf (controllerList[0], controllerList[1]);
			controllerList [1].PositionMiddleOf (controllerList[1], controllerList[2]);
		} else {
			for (int i = 0; i < 3; i++) {
				controllerList [i].PositionRestore ();
			}
		}
	}

	int ValidSlotCount (List<BattleInfoCardController> controllerList) {
		int count = 0;
		foreach (BattleInfoCardController controller in controllerList) {
			if (controller.Active ()) {
				count++;
			}
		}
		return count;
	}

	void ProcessAttack () {
		// The effect plays on the side being hit, taken from locationNextAttacker before the
		// manager's attack advances it; after that call, the value names the other side.
		AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattleAttack);
		PlayAttackEffect (BattleManager.NextLocation (battleManager.locationNextAttacker));
		battleManager.ProcessAttack ();
		UpdateVariableContents ();
		UpdateTurnContent ();
	}

	void UpdateTurnContent () {
		// Once the turn limit is reached the text is left alone, so with a limit of 10 the last
		// value shown stays Turn : 10.
		if (battleManager.turn >= BattleManager.TotalTurnPerBattle ()) {
			return;
		} 

		transform.FindChild ("TurnInfo").transform.FindChild ("Text").GetComponent<Text> ().text = "Turn : " + (battleManager.turn + 1).ToString ();
	}

    /// <summary>
    /// Runs one attack immediately, outside the 1.5 second timer.
    /// </summary>
    public void OnButtonTestClicked() {
        ProcessAttack();
    }

    void UpdateVariableContents () {
		foreach (BattleInfoCardController controller in battleInfoCardControllerListLeft) {
			// Only cards shown in this battle are refreshed.
			if (!controller.Active ()) {
				continue;
			}
			controller.UpdateVariableContents ();
        }

		foreach (BattleInfoCardController controller in battleInfoCardControllerListRight) {
			if (!controller.Active ()) {
				continue;
			}
			controller.UpdateVariableContents ();
        }
    }

	void PlayAttackEffect (BattleManager.UnitLocation location) {
		if (location == BattleManager.UnitLocation.Left) {
			transform.FindChild ("Effect").transform.FindChild ("Left").GetComponent<XSimpleAnimationController> ().Play ();
		} else {
			transform.FindChild ("Effect").transform.FindChild ("Right").GetComponent<XSimpleAnimationController> ().Play ();
		}
	}

	void UpdateLordFace () {
		transform.FindChild ("LordInfo").transform.FindChild ("Left").GetComponent<Image> ().sprite = HeroSpriteManager.Current.HeroSprite (battleManager.GetBattleUnitGroup (BattleManager.UnitLocation.Left).LordIdentifier ());
		transform.FindChild ("LordInfo").transform.FindChild ("Right").GetComponent<Image> ().sprite = HeroSpriteManager.Current.HeroSprite (battleManager.GetBattleUnitGroup (BattleManager.UnitLocation.Right).LordIdentifier ());
	}
}
