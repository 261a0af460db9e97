/*
 * Shows a short timed battle animation over a castle. Show activates the object, places two
 * animated units beside the given castle and restarts a timer. OnUpdate hides the object and
 * notifies the registered listener once two seconds have passed. The two unit instances are
 * created from the prefab on the first Show and reused on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoBattleController : XMonoObject {
    public interface EventListener {
        void AutoBattleController_Event_ShowFinished (AutoBattleController controller);
    }

	public GameObject autoBattleUnitPrefab;
    public static AutoBattleController Current;

    /// <summary>
    /// Once Show has run this holds two entries: index 0 is the left unit and index 1 the right
    /// unit.
    /// </summary>
    List<XSimpleAnimationController> unitAnimationControllerList;
    EventListener eventListener;

    float currentPlayTime;

    protected override void OnAwake () {
        base.OnAwake ();
        Current = this;
        Active (false);
    }

    protected override void OnUpdate () {
        base.OnUpdate ();
        currentPlayTime += Time.deltaTime;
        // Hiding happens before the listener call, so a Show issued from inside the callback
        // leaves the display active and the timer reset.
        if (currentPlayTime >= 2.0f) {
            Active (false);
            if (eventListener != null) {
                eventListener.AutoBattleController_Event_ShowFinished (this);
            }
        }
    }

    public void RegisterEventListener (EventListener eventListener) {
        this.eventListener = eventListener;
    }

    public void Show (CastleController castleControllerToShow, CastleController castleControllerLeft, CastleController castleControllerRight) {
        Active (true);

        currentPlayTime = 0.0f;

        XSimpleAnimationController controllerLeft = null;
        XSimpleAnimationController controllerRight = null;
        if (unitAnimationControllerList == null) {
            unitAnimationControllerList = new List<XSimpleAnimationController> ();
            controllerLeft = Instantiate (autoBattleUnitPrefab).GetComponent<XSimpleAnimationController> ();
            controllerRight = Instantiate (autoBattleUnitPrefab).GetComponent<XSimpleAnimationController> ();
            controllerLeft.AttachTo (transform);
            controllerRight.AttachTo (transform);
            unitAnimationControllerList.Add (controllerLeft);
            unitAnimationControllerList.Add (controllerRight);
        } else {
            controllerLeft = unitAnimationControllerList [0];
            controllerRight = unitAnimationControllerList [1];
        }

        // Each unit starts at a random point in the first 80% of its animation, so the two are out
        // of step; a playTime of 1.0 gives a start between 0 and 0.8.
        controllerLeft.currentPlayTime = Random.Range(0.0f, controllerLeft.playTime * 0.8f);
        controllerLeft.Play ();
        // The units sit 35 units either side of the castle, so a castle at x 100 puts the left
        // unit at 65 and the right one at 135. The negative x scale mirrors the left unit.
        controllerLeft.transform.localPosition = XVector2Helper.Create (castleControllerToShow.transform.localPosition.x - 35, castleControllerToShow.transform.localPosition.y);
        controllerLeft.transform.localScale = XVector2Helper.Create (-1, 1);

        controllerRight.currentPlayTime = Random.Range(0.0f, controllerRight.playTime * 0.8f);
        controllerRight.Play ();
        controllerRight.transform.localPosition = XVector2Helper.Create (castleControllerToShow.transform.localPosition.x + 35, castleControllerToShow.transform.localPosition.y);
    }
}
