/*
 * Keeps a fixed pool of input units, one per slot count reported by the subclass, each tagged with
 * its slot index. A subclass feeds the units on each OnUpdate. Callers ask whether any unit is
 * valid, or get the valid ones, optionally narrowed to a single state.
 */
using System.Collections.Generic;

public abstract class XInputController
{
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    public enum Type
    {
        Mouse ,
        Touch ,
    }
    protected List<XInputUnit> inputUnitList { get; private set; }

    public XInputController(Type controller)
    {
        inputUnitList = new List<XInputUnit>();

        // The subclass sets the pool size through MaxInputUnitCount. Each unit's identifier is set
        // to its list index.
        for (int inputIndex = 0; inputIndex < MaxInputUnitCount(); inputIndex++)
        {
            inputUnitList.Add(new XInputUnit(controller));
            inputUnitList[inputIndex].identifier = inputIndex;
        }
    }

    public bool Valid()
    {
        for (int inputIndex = 0; inputIndex < inputUnitList.Count; inputIndex++)
        {
            if (inputUnitList[inputIndex].Valid() == true) return true;
        }
        return false;
    }
    public List<XInputUnit> ValidUnitList()
    {
        List<XInputUnit> unitList = new List<XInputUnit>();

        foreach (XInputUnit inputUnit in inputUnitList)
        {
            if (inputUnit.Valid() == true) unitList.Add(inputUnit);
        }
        return unitList;
    }
    public List<XInputUnit> ValidUnitList(XInputUnit.State currentState)
    {
        // Builds a fresh list on each call, so filtering never touches inputUnitList.
        List<XInputUnit> unitList = ValidUnitList();
        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].state != currentState)
            {
                unitList.RemoveAt(i);
                // RemoveAt shifts the next unit into index i, so i steps back to examine it.
                // Without this, a non-matching unit that directly follows a removed one would be
                // skipped and would stay in the result.
                i--;
            }
        }
        return unitList;
    }

    protected abstract int MaxInputUnitCount();
    public abstract void OnUpdate();
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
}
