/*
 * Maps hero identifiers to portrait sprites.
 */
using UnityEngine;

public class HeroSpriteManager : XMonoObject
{
    public static HeroSpriteManager Current;
    public Sprite[] heroSpriteArray;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }

    public Sprite HeroSprite(int heroIdentifier)
    {
        // Identifier 0 uses element 50; other identifiers are shifted by one, so hero 3 gets
        // element 2.
        if (heroIdentifier == 0)
        {
            return heroSpriteArray[50];
        }
        return heroSpriteArray[heroIdentifier - 1];
    }

    public Sprite HeroAIRulerSprite()
    {
        // The last element of the array is the AI ruler sprite.
        return heroSpriteArray.LastItem();
    }
}
