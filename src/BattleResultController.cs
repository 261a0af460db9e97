/*
 * A battle-result banner that runs a three-phase timed animation and then hides itself. Open picks
 * the text and resets the phase to Enter with a zero timer. OnUpdate adds the frame time to
 * showTime each frame and moves to the next phase once the timer reaches that phase's length from
 * PlayTime. Enter fades the backdrop in and slides the text in from the right, Show holds it
 * still, and Exit fades it out and slides the text off to the left. When Exit ends, the optional
 * listener is notified and the banner closes.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
#endregion Using

public class BattleResultController : XMonoObject
{
    public interface EventListener
    {
        void BattleResultController_Event_AnimationFinished(BattleResultController controller);
    }

    public static BattleResultController Current;

    public enum TextType
    {
        Win,
        Lose,
        Draw,
    }

    private enum State
    {
        Enter,
        Show,
        Exit,
    }

    private State state;

    private float showTime;

    private EventListener eventListener;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        Close();
    }
    
    public void RegisterEventListener(EventListener eventListener)
    {
        this.eventListener = eventListener;
    }

    public void Open(TextType textType)
    {
        Active(true);

        state = State.Enter;
        showTime = 0f;

        // Indexed by the TextType order: Win, Lose, Draw.
        string[] text = { "You win!", "You lose!", "Draw!" };
        transform.FindChild("Image").transform.FindChild("Text").GetComponent<Text>().text = text[(int)textType];

        UpdateContentes();
    }

    public void Close()
    {
        Active(false);
    }

    private float PlayTime(State state)
    {
        // Phase lengths in seconds, indexed by State order: Enter 0.5, Show 2, Exit 0.5.
        float[] playTime = { 0.5f, 2f, 0.5f };
        return playTime[(int)state];
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        showTime += Time.deltaTime;

        switch (state)
        {
            case State.Enter:
                if (showTime >= PlayTime(state))
                {
                    state = State.Show;
                    // The timer restarts at 0 rather than carrying the overshoot into the next
                    // phase.
                    showTime = 0f;
                }
                break;
            case State.Show:
                if (showTime >= PlayTime(state))
                {
                    state = State.Exit;
                    showTime = 0f;
                }
                break;
            case State.Exit:
                if (showTime >= PlayTime(state))
                {
                    // The listener is optional here. It is notified before Close, and the return
                    // skips the final redraw.
                    if (eventListener != null)
                        eventListener.BattleResultController_Event_AnimationFinished(this);

                    Close();
                    return;
                }
                break;
        }

        UpdateContentes();
    }

    private void UpdateContentes()
    {
        // 영역의 알파
        float alpha = 100f / 255f;

        // 텍스트의 포지션
        float textPositionX = 0;

        switch (state)
        {
            case State.Enter:
                // Example: at showTime 0.25 of Enter's 0.5 seconds, alpha is 50/255 and the text
                // sits half a screen width to the right.
                alpha = alpha * showTime / PlayTime(state);
                textPositionX = Screen.width * (1 - (showTime / PlayTime(state)));
                break;
            case State.Show:
                // 변경 없음
                break;
            case State.Exit:
                alpha *= (1 - (showTime / PlayTime(state)));
                // Exit moves the text from 0 to one full screen width to the left while alpha
                // falls to 0.
                textPositionX = -Screen.width * (showTime / PlayTime(state));
                break;
        }

        // Keeps the image's current color and replaces only its alpha.
        GetComponent<Image>().color = XColorHelper.Create(GetComponent<Image>().color, alpha);
        RectTransform textTransform = transform.FindChild("Image").GetComponent<RectTransform>();
        textTransform.localPosition = XVector2Helper.Create(textPositionX, textTransform.localPosition.y);
    }
}
