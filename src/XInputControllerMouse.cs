/*
 * Feeds three input units from the mouse, one per button index 0 to 2, on each update while the
 * event system's current input module is a StandaloneInputModule. Each update first moves last
 * frame's Pressed units to HeldDown and resets Released ones. It then polls every button and
 * appends a state with the cursor position and a timestamp in seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class XInputControllerMouse : XInputController
{
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    public XInputControllerMouse(Type controller) : base(controller)
    {
        //Nothing
    }

    protected override int MaxInputUnitCount()
    {
        // The count is also the range of button indices polled in OnUpdate, so it must stay
        // aligned with Unity's button numbering.
        return 3; //Left , Right , Middle
    }
    public override void OnUpdate()
    {
        // Under any other input module the units are not updated this frame and keep their
        // previous states.
        if (!(EventSystem.current.currentInputModule is StandaloneInputModule))
            return;
        /////////////////////////////////////////////////////////////////////////
        double currentTime = DateTime.Now.Ticks / 10000000.0;
        // currentTime divides 100-nanosecond ticks by 10,000,000 to get seconds, e.g. 25,000,000
        // ticks give 2.5. This pass runs before polling, so Pressed lasts a single update and
        // Released is cleared on the next one.
        foreach (XInputUnit inputUnit in inputUnitList)
        {
            switch (inputUnit.state)
            {
                case XInputUnit.State.Pressed:
                    inputUnit.Add(XInputUnit.State.HeldDown, Input.mousePosition.ToVector2(), currentTime);
                    break;
                case XInputUnit.State.Released:
                    inputUnit.Reset();
                    break;
            }
        }

        XInputUnit mouseUnit;
        // The loop index doubles as Unity's mouse button number (0 left, 1 right, 2 middle).
        for (int mouseIndex = 0; mouseIndex < MaxInputUnitCount(); mouseIndex++)
        {
            mouseUnit = inputUnitList[mouseIndex];
     
            if (Input.GetMouseButtonDown(mouseIndex) == true)
            {
                // The unit is reset before Pressed is added, so each new press begins from a reset
                // unit.
                mouseUnit.Reset();
                mouseUnit.Add(XInputUnit.State.Pressed, Input.mousePosition.ToVector2(), currentTime);
            }
            else if (Input.GetMouseButton(mouseIndex) == true)
            {
                mouseUnit.Add(XInputUnit.State.HeldDown, Input.mousePosition.ToVector2(), currentTime);
            }
            else if (Input.GetMouseButtonUp(mouseIndex) == true)
            {
                // GetMouseButtonUp is true only in the release frame, and the first pass of the
                // next update resets this unit.
                mouseUnit.Add(XInputUnit.State.Released, Input.mousePosition.ToVector2(), currentTime);
            }
        }
    }
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
}
