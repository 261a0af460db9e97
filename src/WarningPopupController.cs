/*
 * Shows a warning message for a set number of seconds: Open writes the text and lifetime, and
 * OnUpdate subtracts each frame's time and closes the popup once the lifetime reaches zero.
 */
using UnityEngine;

public class WarningPopupController : XMonoObject {

    public static WarningPopupController        Current;

    private float                   showTime;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        // Active(false) is applied on wake through Close, and the last instance to wake becomes
        // Current.
        Close();
    }

    //============================================================
    // Method
    //============================================================
    public void Open( string message, float showTime ) {
        Active( true );

        transform.FindChild( "Text" ).GetComponent<UnityEngine.UI.Text>().text = message;
        this.showTime                   = showTime;
    }

    public void Close() {
        Active( false );
    }

    //============================================================
    protected override void OnUpdate() {
        base.OnUpdate();

        // No flag guards the countdown, so Open with a showTime of zero or less closes on the next
        // update.
        showTime -= Time.deltaTime;

        if ( showTime <= 0.0f ) {
            Close();
        }
    }

} // public class WarningPopupController : XMonoObject { // end
