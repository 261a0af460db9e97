/*
 * Provides a seven-digit number picker. Open shows the panel with a prompt, a starting value and a
 * range, and each per-digit button adds or subtracts one unit of its digit through AddValue.
 * AddValue keeps value inside [valueMin, valueMax], redraws the seven digit images from it and,
 * for button input only, tells the registered listener that the value changed. The last instance
 * to wake becomes Current, and Active(false) is applied on wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostPanelController : XMonoObject {

    public static CostPanelController  Current;

    public int value { get; private set; }
    private int valueMin;
    private int valueMax;
    /// <summary>
    /// Seven digit images: index 0 is the child Number1, which shows the ones digit, up to index 6
    /// for the millions digit.
    /// </summary>
    private List<UnityEngine.UI.Image>  numberImageList;

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void                            CostPanelController_Event_ValueChanged( CostPanelController controller );
    }

    private EventListener               eventListener;

    //============================================================
    // Sprite
    //============================================================
    public Sprite[]                     numberSpriteArray;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        numberImageList = new List<UnityEngine.UI.Image>();
        // Children Number1 to Number7 must exist; the loop starts at 1 to match their names, while
        // the list itself is zero-based.
        for ( int i = 1; i <= 7; i ++ ) {
            numberImageList.Add( transform.FindChild( "Number" + i.ToString() ).GetComponent<UnityEngine.UI.Image>() );
        }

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
    public void Open( string text, int initialValue, int valueMin, int valueMax ) {
        Active( true );

        // Value is zeroed before AddValue so initialValue becomes the start value instead of being
        // added to the previous one; e.g. Open(text, 500, 100, 2000) shows 0000500.
        this.value     = 0;
        this.valueMin  = valueMin;
        this.valueMax  = valueMax;

        GetComponentInChildren<UnityEngine.UI.Text>().text = text;

        // Passing false keeps the listener silent for the opening value, so only changes made with
        // the buttons are reported.
        AddValue( initialValue, false );
    }

    public void Close() {
        Active( false );
    }

    //============================================================
    // Private Method
    //============================================================
    private void AddValue( int value, bool callEventListener ) {

        // Clamping checks the minimum first, so if valueMin exceeds valueMax the value ends at
        // valueMax. Example: value 950 with max 999, the hundreds Up button adds 100 to give 1050,
        // which is clamped to 999.
        this.value += value;

        // 범위 제어
        if ( this.value < valueMin ) this.value = valueMin;
        if ( this.value > valueMax ) this.value = valueMax;

        // 텍스트
        int remainingValue = this.value;
        // Digits are peeled from the right: 4075 gives 5, 7, 0, 4, then 0 for the remaining three
        // images. Only seven digits are drawn, so 12345678 would show as 2345678.
        // numberSpriteArray needs ten sprites ordered 0 to 9.
        for ( int i = 0, digit; i < 7; i ++ ) {
            digit = remainingValue % 10;
            numberImageList[ i ].sprite = numberSpriteArray[ digit ];
            remainingValue /= 10;
        }

        // The listener is called without a null check, so RegisterEventListener must run before
        // any button is clicked. It is called even when clamping left the value unchanged.
        if ( callEventListener == true ) {
            eventListener.CostPanelController_Event_ValueChanged( this );
        }

    } // private void AddValue( int value, bool callEventListener ) { // end

    //============================================================
    // UI OnClick Event
    //============================================================
    public void OnButton7UpClicked() {
        // ButtonN changes the digit worth 10^(N-1): Button7 moves by one million, Button1 by one,
        // and each click also plays the panel sound.
        AddValue( 1000000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton7DownClicked() {
        AddValue( -1000000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton6UpClicked() {
        AddValue( 100000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton6DownClicked() {
        AddValue( -100000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton5UpClicked() {
        AddValue( 10000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton5DownClicked() {
        AddValue( -10000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton4UpClicked() {
        AddValue( 1000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton4DownClicked() {
        AddValue( -1000, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton3UpClicked() {
        AddValue( 100, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton3DownClicked() {
        AddValue( -100, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton2UpClicked() {
        AddValue( 10, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton2DownClicked() {
        AddValue( -10, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

    public void OnButton1UpClicked() {
        AddValue( 1, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }
    public void OnButton1DownClicked() {
        AddValue( -1, true );
        AudioClipManager.Current.Play( AudioClipManager.AudioClipIdentifier.UICostPanel );
    }

} // public class CostPanelController : XMonoObject { // end
