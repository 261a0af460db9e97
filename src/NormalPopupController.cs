/*
 * Shows a short message that closes itself: Open sets the text and a lifetime in seconds, and
 * OnUpdate subtracts each frame's time and closes the popup once the lifetime reaches zero.
 */
using UnityEngine;

public class NormalPopupController : XMonoObject {

    public static NormalPopupController     Current;

    private float           showTime;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        Close();
    }

    //============================================================
    // Method
    //============================================================
    public void Close() {
        Active( false );
    }

    public void Open( string message, float showTime ) {
        Active( true );

        transform.FindChild( "Text" ).GetComponent<UnityEngine.UI.Text>().text = message;
        this.showTime           = showTime;
    }

    //============================================================
    protected override void OnUpdate() {
        base.OnUpdate();

        // No flag guards the countdown, so a showTime of zero or less closes on the next update;
        // e.g. 1.5 seconds lasts about 90 frames at 60 frames per second.
        showTime -= Time.deltaTime;

        if ( showTime <= 0.0f ) {
            Close();
        }
    }

} // public class NormalPopupController : XMonoObject { // end
