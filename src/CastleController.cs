/*
 * Draws one castle on the map as a UI image plus a separate nation-flag object, and keeps its
 * cursor, ruler icon and event icon in step with a CastleInfo. CastleManager instantiates it,
 * calls Initialize, and then registers it as the CastleInfo's listener, so the CastleInfo_Event_
 * methods repaint the icons when the castle's state changes. Cursor blinking and event-icon fading
 * both read a clock shared through CastleManager.Current, so all castles animate in phase.
 */
using System.IO;

using UnityEngine;
using UnityEngine.UI;


public class CastleController : XMonoObject, CastleInfo.EventListener
{
    /// <summary>
    /// Each value is the column added to size times three in CastleSpriteManager.CastleSprite, so
    /// there are three cursor sprites for each castle size.
    /// </summary>
    public enum CursorColor
    {
        Gray,
        Yellow,
        Blue
    }

    public bool forceRuledByPlayer;
    public bool forceRuledByAI;
    public bool forceAllianceOfPlayer;
    bool cursorEnabled;
    bool cursorAnimation;
    /// <summary>
    /// Last sprite handed to EnableSprite, kept so the blink in OnUpdate can show the same cursor
    /// again after hiding it.
    /// </summary>
    Sprite cursorSprite;
    Image iconRuledByPlayer;
    Image iconEvent;
    float iconEventLastUpdateTime;

    public NationFlagController nationFlagController
    {
        get;
        private set;
    }

    public CastleInfo castleInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// Must run before OnStart, which reads castleInfo. It names the object after the castle's base
    /// name, which CastleManager.GetCastleController later matches against.
    /// </summary>
    public void Initialize(
        Transform castleLayerTransform,
        Transform nationFlagLayerTransform,
        CastleInfo castleInfo)
    {
        this.castleInfo = castleInfo;
        iconEventLastUpdateTime = Time.realtimeSinceStartup;
        this.name = castleInfo.baseInfo.name;
        this.transform.AttachTo(castleLayerTransform);
        // The castle sits at display x plus 5 and y minus 3, so display (100, 200) gives local
        // position (105, 197).
        GetComponent<RectTransform>().localPosition =
            XVector2Helper.Create(
                castleInfo.baseInfo.display_x + 5,
                castleInfo.baseInfo.display_y - 3);
        EnableSprite(CastleSpriteManager.Current.CastleSprite(castleInfo.baseInfo.sizeCastle, (int)CursorColor.Gray));
        // The flag is a separate object under the flag layer, named after the castle with "'s
        // flag" appended and placed at display x plus 10, y plus 18.
        nationFlagController = (Instantiate(NationFlagManager.Current.flagPrefab) as GameObject).GetComponent<NationFlagController>();
        nationFlagController.name = castleInfo.baseInfo.name;
        nationFlagController.name += "'s flag";
        nationFlagController.transform.AttachTo(nationFlagLayerTransform);
        UpdateFlagSpriteData();
        nationFlagController.GetComponent<RectTransform>().localPosition =
            XVector2Helper.Create(castleInfo.baseInfo.display_x + 10,
                castleInfo.baseInfo.display_y + 18);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Initialize made the image opaque with the gray sprite; this sets its alpha to 0, so the
        // castle image stays invisible until a cursor is enabled.
        DisableSprite();
        UpdateIconRuledByPlayer();
        UpdateIconEvent();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Static cursors keep the sprite set by EnableCursor; animated ones show for the first
        // half of each second and hide for the second half.
        if (cursorEnabled && cursorAnimation)
        {
            if (CastleManager.Current.ShowCursorAnimationFrame())
            {
                EnableSprite(cursorSprite);
            }
            else
            {
                DisableSprite();
            }
        }
    }

    public void FlashIconEvent(float alpha)
    {
        if (iconEvent == null)
            return;

        if (castleInfo.eventType == CastleEventGenerator.Event.None)
            return;

        // For one second after UpdateIconEvent shows the icon, it keeps full alpha and the fade
        // value is ignored.
        if (Time.realtimeSinceStartup - iconEventLastUpdateTime < 1.0f)
            return;

        iconEvent.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    public void UpdateIconEvent()
    {
        UpdateIconEvent(false, false);
    }

    /// <summary>
    /// forceShow wins over forceHide, and both win over the castle's event type; with neither set,
    /// the icon shows only when eventType is not None. The Image is looked up by child name once
    /// and then cached.
    /// </summary>
    public void UpdateIconEvent(
        bool forceShow,
        bool forceHide)
    {
        bool show = false;
        if (iconEvent == null)
            iconEvent = transform.FindChild("IconEvent").GetComponent<Image>();

        if (forceShow)
        {
            show = true;
        }
        else if (forceHide)
        {
            show = false;
        }
        else if (castleInfo.eventType == CastleEventGenerator.Event.None)
        {
            show = false;
        }
        else
        {
            show = true;
        }

        if (show == true)
        {
            iconEvent.enabled = true;
            iconEvent.sprite = CastleSpriteManager.Current.CastleEventSprite(castleInfo.eventType);
            iconEvent.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            iconEventLastUpdateTime = Time.realtimeSinceStartup;
        }
        else
        {
            iconEvent.enabled = false;
        }
    }

    public void UpdateIconRuledByPlayer()
    {
        if (iconRuledByPlayer == null)
            iconRuledByPlayer = transform.FindChild("IconRuledByPlayer").GetComponent<Image>();

        if (!CastleManager.Current.castleIconValid)
        {
            iconRuledByPlayer.enabled = false;
            return;
        }

        // Shown only for player-owned castles: the ruled-by-player sprite when the player rules
        // it, otherwise the ruled-by-hero sprite if any hero is stationed there.
        if (castleInfo.OwnedByPlayer())
        {
            if (castleInfo.RuledByPlayer())
            {
                iconRuledByPlayer.enabled = true;
                iconRuledByPlayer.sprite = CastleManager.Current.spriteArrayIconPlayer[(int)CastleManager.IconPlayer.RuledByPlayer];
                // Alpha 0.7 marks a player-ruled castle with no action points left, so it looks
                // dimmer than one that can still act.
                if (castleInfo.actionPoint > 0)
                    iconRuledByPlayer.color = XColorHelper.Create(1.0f, 1.0f, 1.0f, 1.0f);
                else
                    iconRuledByPlayer.color = XColorHelper.Create(1.0f, 1.0f, 1.0f, 0.7f);
            }
            else if (castleInfo.heroInfoDictionary.Count > 0)
            {
                iconRuledByPlayer.enabled = true;
                iconRuledByPlayer.sprite = CastleManager.Current.spriteArrayIconPlayer[(int)CastleManager.IconPlayer.RuledByHero];
                iconRuledByPlayer.color = XColorHelper.Create(1.0f, 1.0f, 1.0f, 0.7f);
            }
            else
            {
                iconRuledByPlayer.enabled = false;
            }
        }
        else
        {
            iconRuledByPlayer.enabled = false;
        }
    }

    public void UpdateFlagSpriteData()
    {
        // Castles in no kingdom get their flag turned off; otherwise the flag data comes from the
        // nation-flag identifier the game info gives this castle.
        if (castleInfo.BelongToAnyKingdom())
        {
            nationFlagController.TurnOn(NationFlagManager.Current.GetFlagData(
                MapController.Current.gameInfo.NationFlagIdentifier(castleInfo)));
        }
        else
        {
            nationFlagController.TurnOff();
        }
    }

    public void OnCastleSelected()
    {
        CastleManager.Current.OnCastleSelected(this);
    }

    public void EnableCursor(
        CursorColor color,
        bool cursorAnimation)
    {
        cursorEnabled = true;
        this.cursorAnimation = cursorAnimation;
        // The sprite row comes from the castle size and the column from the color, so Blue picks
        // the third sprite of that size's row.
        EnableSprite(CastleSpriteManager.Current.CastleSprite(castleInfo.baseInfo.sizeCastle, (int)color));
    }

    public void DisableCursor()
    {
        cursorEnabled = false;
        DisableSprite();
    }

    void EnableSprite(Sprite sprite)
    {
        cursorSprite = sprite;
        GetComponent<Image>().color = XColorHelper.Create(GetComponent<Image>().color, 1.0f);
        GetComponent<Image>().sprite = sprite;
    }

    void DisableSprite()
    {
        GetComponent<Image>().color = XColorHelper.Create(GetComponent<Image>().color, 0.0f);
    }

    public void CastleInfo_Event_RuledByPlayer()
    {
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_RuledByAI()
    {
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_HeroMovedOut(int heroIdentifier)
    {
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_HeroMovedIn(int heroIdentifier)
    {
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_LordChanged()
    {
        UpdateFlagSpriteData();
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_HeroScouted(int heroIdentifier)
    {
        UpdateIconRuledByPlayer();
    }

    public void CastleInfo_Event_RandomEventOccured(CastleEventGenerator.Event eventType)
    {
        UpdateIconEvent();
    }

    public void CastleInfo_Event_RandomEventDisappeared()
    {
        UpdateIconEvent();
    }
}
