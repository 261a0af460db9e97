/*
 * Singleton registry of XMonoObject instances that pushes global update and touch switches to each
 * one and keeps the last value, which newly awakened objects copy. The static valid flag turns
 * false when the instance is destroyed and is never set back to true; CheckValid only logs an
 * error, so calls made afterwards still run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XMonoObjectManager : XSingleton<XMonoObjectManager>
{
    private static bool valid = true;

    public static bool Valid()
    {
        return valid;
    }

    void OnDestroy()
    {
        valid = false;
    }

    List<XMonoObject> objectList = new List<XMonoObject>();

    public void Register(XMonoObject monoObject)
    {
        CheckValid();
        objectList.AddIfDoesNotContain(monoObject);
    }

    public void Unregister(XMonoObject monoObject)
    {
        CheckValid();
        objectList.Remove(monoObject);
    }

    public void UpdateValid(bool updateValid)
    {
        CheckValid();

        foreach (XMonoObject monoObject in objectList)
        {
            // Goes through each object's own UpdateValid, so pause or resume hooks fire only where
            // the flag actually changes.
            monoObject.UpdateValid(updateValid);
        }

        this.updateValid = updateValid;
    }

    public bool UpdateValid()
    {
        CheckValid();

        return updateValid;
    }

    public void TouchValid(bool touchValid)
    {
        CheckValid();

        foreach (XMonoObject monoObject in objectList)
        {
            monoObject.TouchValid(touchValid);
        }

        this.touchValid = touchValid;
    }

    public bool TouchValid()
    {
        return touchValid;
    }

    void CheckValid()
    {
        if (!Valid())
        {
            Debug.LogError("XMonoObjectManager's instance has already been destroyed. Check XMonoObjectManager.Valid() " +
                           "before call any other methods!");
        }
    }

    bool updateValid = true;
    bool touchValid = true;
}
