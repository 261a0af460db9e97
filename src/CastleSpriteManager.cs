/*
 * Maps castle size, cursor color and event type to indexes in its sprite arrays.
 */
using UnityEngine;

public class CastleSpriteManager : XMonoObject
{
    public static CastleSpriteManager Current;
    public Sprite castleBaseSprite;
    public Sprite[] castleSpriteArray;
    public Sprite[] castleEventSpriteArray;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }

    public Sprite CastleSprite(ScriptDefinition.THEKING_CITY_CASTLE_SIZE size, int index)
    {
        // Three sprites per size, so size 1 with index 2 gives element 5.
        return castleSpriteArray[(int)size * 3 + index];
    }

    public Sprite CastleEventSprite(CastleEventGenerator.Event eventType)
    {
        // Shifted by one, so event value 1 maps to element 0.
        return castleEventSpriteArray[(int)eventType - 1];
    }
}
