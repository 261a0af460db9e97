/*
 * Shows a text notice that closes either by timer or by the listener's choice. Open sets the text
 * and whether OnUpdate should count autoCloseDelayTime down; at zero the popup closes and
 * AutoClosed is reported. A touch only reports Touched, and the popup stays open until Close is
 * called. Active(false) is applied on wake, and the last instance to wake becomes Current.
 */
using UnityEngine;

public class NoticePopupController : XMonoObject {

    public static NoticePopupController Current;

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void        NoticePopupController_Event_Touched( NoticePopupController controller );
        void        NoticePopupController_Event_AutoClosed( NoticePopupController controller );
    }

    private bool        autoClose;
    private float       autoCloseDelayTime;
    private EventListener   eventListener;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        Active( false );
    }

    protected override void OnUpdate() {
        base.OnUpdate();

        if ( autoClose == true ) {
            // Only runs while autoClose is true; a delay of zero or less closes on the first
            // update after Open.
            autoCloseDelayTime  -= Time.deltaTime;

            if ( autoCloseDelayTime <= 0.0f ) {
                // Close comes before the callback, so the listener can reopen the popup and
                // nothing after the callback closes it again.
                Close();

                if ( eventListener != null ) {
                    eventListener.NoticePopupController_Event_AutoClosed( this );
                }
            }
        }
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
    public void Open( string text, bool autoClose, float autoCloseDelayTime ) {
        Active( true );
         
        this.autoClose        = autoClose;
        // With autoClose false this delay is kept but ignored.
        this.autoCloseDelayTime   = autoCloseDelayTime;

        transform.FindChild( "Background" ).FindChild( "Text" ).GetComponent<UnityEngine.UI.Text>().text = text;
    }

    public void Close() {
        Active( false );
    }

    //============================================================
    // UI OnClicked
    //============================================================
    public void OnClicked() {

        // A touch with no registered listener does nothing.
        if ( eventListener != null ) {
            eventListener.NoticePopupController_Event_Touched( this );
        }
    }

} // public class NoticePopupController : XMonoObject { // end
