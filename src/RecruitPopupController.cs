/*
 * Shows a recruiting panel with three slots, Slot0 to Slot2 for infantry, lancers and cavalry.
 * Open writes each slot's army name, UpdateContent writes soldier counts, and the three buttons
 * report the chosen type to the registered listener and play the select sound. Active(false) is
 * applied on wake through Close, and the last instance to wake becomes Current.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecruitPopupController : XMonoObject {

    public static RecruitPopupController    Current;

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void        RecruitPopupController_Event_ButtonClicked( RecruitPopupController controller, ArmyInfo.Type type );
    }

    private EventListener   eventListener;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        Close();
    }

    //============================================================
    // EventListener
    //============================================================
    public void RegisterEventListener( EventListener eventListener ) {
        this.eventListener = eventListener;
    }

    //============================================================
    // Method
    //============================================================
    public void Open( CastleController castleController ) {
        Active( true );

        // Name
        transform.FindChild( "Slot0" ).transform.FindChild( "ArmyName" ).GetComponent<UnityEngine.UI.Text>().text   = ArmyInfo.ArmyName( ArmyInfo.Type.Infantry );
        transform.FindChild( "Slot1" ).transform.FindChild( "ArmyName" ).GetComponent<UnityEngine.UI.Text>().text       = ArmyInfo.ArmyName( ArmyInfo.Type.Lancer );
        transform.FindChild( "Slot2" ).transform.FindChild( "ArmyName" ).GetComponent<UnityEngine.UI.Text>().text      = ArmyInfo.ArmyName( ArmyInfo.Type.Cavalry );
    }

    public void Close() {
        Active( false );
    }

    /// <summary>
    /// Each army in the list updates the slot for its type, so an empty list changes nothing. If
    /// two entries share a type, the later entry's amount is the one left showing.
    /// </summary>
    public void UpdateContent( List<ArmyInfo> armyList ) {

        foreach ( ArmyInfo armyInfo in armyList ) {
            UpdateContent( armyInfo.type, armyInfo.amount );
        }
    }

    public void UpdateContent( ArmyInfo.Type type, int amount ) {
        // The slot name is built from the type's numeric value, e.g. a type with value 2 gives
        // Slot2, so the enum numbering must match the slot order used in Open.
        string  name = "Slot";
        name += ( ( int ) type ).ToString();

        transform.FindChild( name ).transform.FindChild( "Amount" ).GetComponent<UnityEngine.UI.Text>().text   = amount.ToString();
    }

    //============================================================
    // UI OnClick Event
    //============================================================
    public void OnButtonInfantryClicked() {
        // The listener is called without a null check, so it must be registered before a button
        // can be pressed; the popup stays open after the click.
        eventListener.RecruitPopupController_Event_ButtonClicked( this, ArmyInfo.Type.Infantry );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UISelect );
    }

    public void OnButtonLancerClicked() {
        eventListener.RecruitPopupController_Event_ButtonClicked( this, ArmyInfo.Type.Lancer );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UISelect );
    }

    public void OnButtonCavalryClicked() {
        eventListener.RecruitPopupController_Event_ButtonClicked( this, ArmyInfo.Type.Cavalry );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UISelect );
    }

} // public class RecruitPopupController : XMonoObject { // end
