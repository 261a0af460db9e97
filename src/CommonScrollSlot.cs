/*
 * Base class for list slots. A click on its button reports the slot to
 * CommonScrollListController.Current. SetSelected records the flag and shows or hides the child
 * "Selected" to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonScrollSlot : XMonoObject {

    public int slotIndex { get; protected set; }
    public bool selected { get; private set; }

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        GetComponent<Button>().onClick.AddListener( OnClicked );
    }

    //============================================================
    // Method
    //============================================================
    public void SetSelected( bool selected ) {
        // The flag and the child's visibility are changed together, so the stored state and what
        // is drawn stay in step.
        this.selected = selected;

        transform.FindChild( "Selected" ).gameObject.SetActive( selected );
    }

    //============================================================
    // UI OnClicked
    //============================================================
    public void OnClicked() {
        // The click goes through the static Current rather than a stored owner, so it reaches
        // whichever list woke last.
        CommonScrollListController.Current.OnSlotClicked( this );
    }

} // public class CommonScrollSlot : XMonoObject { // end
