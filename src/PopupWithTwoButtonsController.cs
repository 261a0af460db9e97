/*
 * Shows a two-choice dialog with a message and two labelled buttons. A click reports which button
 * was pressed to the registered listener and then plays the select sound. Nothing here closes the
 * dialog on a click; that is left to Close. Active(false) is applied on wake, and the last
 * instance to wake becomes Current.
 */
using UnityEngine;

public class PopupWithTwoButtonsController : XMonoObject {

    public static PopupWithTwoButtonsController     Current;

    public enum Button {
        /// <summary>
        /// Names the button passed to the listener, so one handler can tell the two choices apart.
        /// </summary>
        Left,
        Right,
    }

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void        PopupWithTwoButtonsController_Event_ButtonClicked( PopupWithTwoButtonsController popupController, Button button );
    }

    private EventListener   eventListener;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        Active( false );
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
    public void Open( string text, string leftButtonText, string rightButtonText ) {
        Active( true );

        transform.FindChild( "Text" ).GetComponent<UnityEngine.UI.Text>().text                          = text;
        // Each button's label is the first Text found under that button object.
        transform.FindChild( "ButtonLeft" ).transform.GetComponentInChildren<UnityEngine.UI.Text>().text = leftButtonText;
        transform.FindChild( "ButtonRight" ).transform.GetComponentInChildren<UnityEngine.UI.Text>().text = rightButtonText;
    }

    public void Close() {
        Active( false );
    }

    //============================================================
    // UI OnClick Event
    //============================================================
    public void OnButtonLeftClicked() {
        // There is no null check, so RegisterEventListener must run before the dialog can be
        // clicked. The listener runs before the sound, so the sound plays even if the listener
        // closes the dialog.
        eventListener.PopupWithTwoButtonsController_Event_ButtonClicked( this, Button.Left );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UISelect );
    }

    public void OnButtonRightClicked() {
        eventListener.PopupWithTwoButtonsController_Event_ButtonClicked( this, Button.Right );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UISelect );
    }

} // public class PopupWithTwoButtonsController : XMonoObject { // end
