/*
 * Shows an event popup with a title image, a message, an optional sound and an optional auto-close
 * timer. The three Open overloads all end in the sprite-based one: a castle event is mapped to a
 * TitleImage by TitleImageType, and the TitleImage picks a sprite from titleSpriteArray. OnUpdate
 * counts the timer down and, at zero, closes the popup and reports AutoClosed, while a touch
 * reports Touched but leaves closing to the listener. The last instance to wake becomes Current.
 */
using UnityEngine;

public class EventPopupController : XMonoObject {

    public static EventPopupController  Current;

    //============================================================
    public enum TitleImage {
        Flood,                              // 0 : "[장마]"
        Desertion,                          // 1 : "병사 탈영"
        Hunt,                               // 2 : "수렵"
        Training,                           // 3 : "군사 훈련"
        Ally,                               // 4 : "동맹"
        Plenty,                             // 5 : "대 풍 작"
        War,                                // 6 : "침공"
        Revolt,                             // 7 : "반란 발생"
        War_Lose,                           // 8 : "전쟁-졌다"
        Food,                               // 9 : "식량"
        Jewel,                              // 10 : "보물"
        Prosperity,                         // 11 : "대 호황"
        Money,                              // 12 : "돈"
        Famine,                             // 13 : "흉 년"
        War_Win,                            // 14 : "전쟁-이겼다"
        Infectious,                         // 15 : "전 염 병"
        Snow,                               // 16 : "대 설"
    }

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void            EventPopupController_Event_Touched( EventPopupController controller );
        void            EventPopupController_Event_AutoClosed( EventPopupController controller );
    }

    private bool        autoClose;
    /// <summary>
    /// Seconds left before auto-close; it is only counted down while autoClose is true.
    /// </summary>
    private float       autoCloseDelayTime;
    private EventListener   eventListener;

    //============================================================
    // Sprite
    //============================================================
    public Sprite[]         titleSpriteArray;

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
            // Example: a delay of 2.0 at a steady 60 frames per second loses about 0.0167 per
            // frame and closes after roughly 120 frames.
            autoCloseDelayTime  -= Time.deltaTime;

            if ( autoCloseDelayTime <= 0.0f ) {
                // Closing happens before the listener is told, so the listener sees the popup
                // already closed and may reopen it.
                Close();

                if ( eventListener != null ) {
                    eventListener.EventPopupController_Event_AutoClosed( this );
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
    public void Open( Sprite titleSprite, string text, bool autoClose, float autoCloseDelayTime, int soundIdentifier ) {
        // When autoClose is false the delay is stored, but OnUpdate never reads it.
        Active( true );

        this.autoClose        = autoClose;
        this.autoCloseDelayTime   = autoCloseDelayTime;

        transform.FindChild( "Background" ).FindChild( "TitleImage" ).GetComponent<UnityEngine.UI.Image>().sprite  = titleSprite;
        transform.FindChild( "Background" ).FindChild( "Text" ).GetComponent<UnityEngine.UI.Text>().text = text;

        // A negative identifier means no sound.
        if ( soundIdentifier >= 0 )
            XSingletonMonoObject<XSoundManager>.Instance.Play( soundIdentifier );
    }

    public void Open( TitleImage titleImage, string text, bool autoClose, float autoCloseDelayTime, int soundIdentifier ) {
        // The enum value is used directly as the array index, e.g. TitleImage.Famine picks
        // titleSpriteArray[13].
        Open( titleSpriteArray[ ( int ) titleImage ], text, autoClose, autoCloseDelayTime, soundIdentifier );
    }

    public void Open( CastleEventGenerator.CastleEvent castleEvent, bool autoClose, float autoCloseDelayTime ) {
        // Castle events always open without a sound, since -1 fails the soundIdentifier >= 0 test.
        int     soundIdentifier = -1;

        Open( TitleImageType( castleEvent.eventIdentifier ), castleEvent.eventString, autoClose, autoCloseDelayTime, soundIdentifier );
    }

    public void Close() {
        Active( false );
    }

    //============================================================
    // UI OnClicked
    //============================================================
    public void OnClicked() {

        // Touching does not close the popup; the listener decides. Without a registered listener
        // the touch is ignored.
        if ( eventListener != null ) {
            eventListener.EventPopupController_Event_Touched( this );
        }
    }

    //============================================================
    // Convert Information
    //============================================================
    public Sprite TitleImageSprite( CastleEventGenerator.Event eventIdentifier ) {
        // Uses the same mapping as TitleImageType but returns the sprite itself; an unmapped event
        // yields the Ally sprite.
        return titleSpriteArray[ ( int ) TitleImageType( eventIdentifier ) ];
    }

    public TitleImage TitleImageType( CastleEventGenerator.Event eventIdentifier ) {
        // Seven castle events have their own title; any other event falls through to the Ally
        // image.
        switch ( eventIdentifier ) {
        case CastleEventGenerator.Event.Epidemic:   return TitleImage.Infectious;
        case CastleEventGenerator.Event.Prosperous: return TitleImage.Prosperity;
        case CastleEventGenerator.Event.RichHarvest:return TitleImage.Plenty;
        case CastleEventGenerator.Event.Revolt:     return TitleImage.Revolt;
        case CastleEventGenerator.Event.Flood:      return TitleImage.Flood;
        case CastleEventGenerator.Event.Famine:     return TitleImage.Famine;
        case CastleEventGenerator.Event.Desertion:  return TitleImage.Desertion;
        }

        return TitleImage.Ally;
    }

} // public class EventPopupController : XMonoObject { // end
