/*
 * Owns the CastleController for every castle, keyed by castle identifier, and turns CastleInfo
 * lists, lord identifiers or names into controller lists. InitializeCastleControllerList must run
 * first, because it builds the dictionary the other methods read; ClearCastleControllerList
 * destroys the map objects and empties it. Each frame it advances a shared clock that drives the
 * cursor blink and the event-icon fade for all castles. The cursor methods only enable the castles
 * they are given, so callers hide the others with DisableCastleCursor.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class CastleManager : XMonoObject
{
    /// <summary>
    /// Set in OnAwake; castle controllers and other code reach the manager through this.
    /// </summary>
    public static CastleManager Current;
    public Dictionary<int, CastleController> castleControllerDictionary
    {
        get;
        private set;
    }

    public GameObject castlePrefab;
    /// <summary>
    /// Indexed by the IconPlayer values, so element 0 is the ruled-by-hero icon and element 1 is
    /// the ruled-by-player icon.
    /// </summary>
    public Sprite[] spriteArrayIconPlayer;

    /// <summary>
    /// When false, CastleController.UpdateIconRuledByPlayer hides every ruler icon; it starts true.
    /// </summary>
    public bool castleIconValid
    {
        get;
        set;
    }

    public enum IconPlayer
    {
        RuledByHero,
        RuledByPlayer
    }

    /// <summary>
    /// Seconds kept in the range 0 to 3 by wrapping each frame, so 2.9 plus a 0.2 frame gives 0.1.
    /// </summary>
    float runTime;

    /// <summary>
    /// Wraps the params array in a new list, so CreateList(a, b) gives [a, b].
    /// </summary>
    public static List<CastleController> CreateList (
        params CastleController[] castleControllerArray)
    {
        return castleControllerArray.ToList();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        castleIconValid = true;
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        runTime += Time.deltaTime;
        runTime %= 3f;
    }

    /// <summary>
    /// Turns the 3 second clock into an alpha that fades from 1 to 0 in the first second, stays 0
    /// in the second, and rises from 0 to 1 in the third. A runTime of 0.25 gives 0.75, 1.5 gives
    /// 0, and 2.4 gives 0.4.
    /// </summary>
    public void FlashCastleIconEvent()
    {
        float factor = runTime % 3f;
        if (factor < 1.0f)
        {
            factor = 1.0f - factor;
        }
        else if (factor < 2.0f)
        {
            factor = 0.0f;
        }
        else
        {
            factor = factor - 2.0f;
        }

        foreach (CastleController castleController in castleControllerDictionary.ValuesToList())
        {
            castleController.FlashIconEvent(factor);
        }
    }

    /// <summary>
    /// True in the first half of every second of runTime: 1.3 leaves 0.3 and gives true, while 1.7
    /// gives false.
    /// </summary>
    public bool ShowCursorAnimationFrame()
    {
        if (runTime % 1f < 0.5f)
            return true;
        return false;
    }

    /// <summary>
    /// Needs the dictionary built by InitializeCastleControllerList, since it calls Clear on it.
    /// </summary>
    public void ClearCastleControllerList()
    {
        Transform castleLayerTransform = MapController.Current.transform.FindChild("CastleLayer").transform;
        Transform nationFlagLayerTransform = MapController.Current.transform.FindChild("NationFlagLayer").transform;
        castleLayerTransform.DestroyChildren();
        nationFlagLayerTransform.DestroyChildren();
        castleControllerDictionary.Clear();
    }

    /// <summary>
    /// Replaces the dictionary; objects from an earlier call are not destroyed here, which is what
    /// ClearCastleControllerList does.
    /// </summary>
    public void InitializeCastleControllerList(List<CastleInfo> castleInfoList)
    {
        Transform castleLayerTransform = MapController.Current.transform.FindChild("CastleLayer").transform;
        Transform nationFlagLayerTransform = MapController.Current.transform.FindChild("NationFlagLayer").transform;
        castleControllerDictionary = new Dictionary<int, CastleController>();
        foreach (CastleInfo castle in castleInfoList)
        {
            CastleController castleController = (Instantiate(castlePrefab) as GameObject).GetComponent<CastleController>();
            castleController.Initialize(castleLayerTransform, nationFlagLayerTransform, castle);
            // Dictionary.Add throws if two castles share an identifier. Registering the controller
            // as listener routes CastleInfo events to it and also lets CreateCastleControllerList
            // find it again from the CastleInfo.
            castleControllerDictionary.Add(castle.identifier, castleController);
            castle.RegisterEventListener(castleController);
        }
    }

    /// <summary>
    /// With no argument, returns the controllers whose castle belongs to any kingdom, in dictionary
    /// order.
    /// </summary>
    public List<CastleController> CreateCastleControllerListWithLord()
    {
        List<CastleController> castleControllerWithLordList = new List<CastleController>();
        foreach (KeyValuePair<int, CastleController> castleControllerPair in castleControllerDictionary)
            if (castleControllerPair.Value.castleInfo.BelongToAnyKingdom())
                castleControllerWithLordList.Add(castleControllerPair.Value);
        return castleControllerWithLordList;
    }

    public void OnCastleSelected(CastleController castleController)
    {
        MapController.Current.OnCastleSelected(castleController);
    }

    public void DisableCastleCursor()
    {
        foreach (KeyValuePair<int, CastleController> pair in castleControllerDictionary)
        {
            pair.Value.DisableCursor();
        }
    }

    public void EnableCastleCursor(
        CastleController.CursorColor color,
        bool cursorAnimation,
        List<CastleController> castleList)
    {
        foreach (CastleController castle in castleList)
        {
            castle.EnableCursor(color, cursorAnimation);
        }
    }

    public void EnableCastleCursor(
        CastleController.CursorColor color,
        bool cursorAnimation,
        List<CastleInfo> castleList)
    {
        // Controllers are found through each CastleInfo's registered listener, not through the
        // dictionary.
        EnableCastleCursor(color, cursorAnimation, CreateCastleControllerList(castleList));
    }

    public void EnableCastleCursorWithLord(
        CastleController.CursorColor color,
        bool cursorAnimation,
        int lordIdentifier)
    {
        List<CastleController> list = CreateCastleControllerListWithLord(lordIdentifier);
        EnableCastleCursor(color, cursorAnimation, list);
    }

    public void EnableCastleCursorWithLord(
        CastleController.CursorColor color,
        bool cursorAnimation,
        CastleInfo castleInfo)
    {
        EnableCastleCursorWithLord(color, cursorAnimation, castleInfo.heroLordIdentifier);
    }

    /// <summary>
    /// Lights every castle that belongs to any kingdom, whatever its lord.
    /// </summary>
    public void EnableCastleCursorWithLord(
        CastleController.CursorColor color,
        bool cursorAnimation)
    {
        List<CastleController> list = CreateCastleControllerListWithLord();
        foreach (CastleController castle in list)
        {
            castle.EnableCursor(color, cursorAnimation);
        }
    }

    public List<CastleInfo> CreateCastleInfoList(List<CastleController> castleControllerList)
    {
        List<CastleInfo> list = new List<CastleInfo>();
        foreach (CastleController castleController in castleControllerList)
        {
            list.Add(castleController.castleInfo);
        }
        return list;
    }

    public List<CastleController> CreateCastleControllerList(List<CastleInfo> castleInfoList)
    {
        List<CastleController> list = new List<CastleController>();
        foreach (CastleInfo castleInfo in castleInfoList)
        {
            list.Add(castleInfo.GetEventListenerAs<CastleController>());
        }
        return list;
    }

    public CastleController CastleController(CastleInfo castleInfo)
    {
        return CastleController(castleInfo.identifier);
    }

    public CastleController CastleController(int castleIdentifier)
    {
        // Throws KeyNotFoundException for an identifier that is not in the dictionary.
        return castleControllerDictionary[castleIdentifier];
    }

    public List<CastleController> CreateCastleControllerListWithLord(int lordIdentifier)
    {
        return CreateCastleControllerListWithLord(castleControllerDictionary.ValuesToList(), lordIdentifier);
    }

    public List<CastleController> CreateCastleControllerListWithLord(CastleInfo castleInfo)
    {
        return CreateCastleControllerListWithLord(castleInfo.heroLordIdentifier);
    }

    /// <summary>
    /// Keys each controller by its castle's ArmyPower in a SortedList that uses the given comparer,
    /// then returns the values in the reverse of that order.
    /// </summary>
    public List<CastleController> CreateCastleControllerListSortedByArmyPower(
        List<CastleController> castleControllerList)
    {
        SortedList<float, CastleController> sortedCastleControllerList =
            new SortedList<float, CastleController>(new XComparerFloatAscendingOrder());
        foreach (CastleController castleController in castleControllerList)
        {
            sortedCastleControllerList.Add(castleController.castleInfo.ArmyPower(), castleController);
        }
        return sortedCastleControllerList.ValuesToList().CloneReversed();
    }

    public List<CastleController> CreateCastleControllerListWithLord(
        List<CastleController> castleControllerList,
        int lordIdentifier)
    {
        List<CastleController> list = new List<CastleController>();
        foreach (CastleController castleController in castleControllerList)
        {
            if (castleController.castleInfo.heroLordIdentifier == lordIdentifier)
                list.Add(castleController);
        }
        return list;
    }

    public List<CastleController> CreateCastleControllerListWithoutLord(
        List<CastleController> castleControllerList,
        int lordIdentifier)
    {
        List<CastleController> list = castleControllerList.Clone();
        list.Remove(CreateCastleControllerListWithLord(castleControllerList, lordIdentifier));
        return list;
    }

    /// <summary>
    /// Matches the GameObject name, which Initialize sets to the castle's base name; returns the
    /// first match, or null.
    /// </summary>
    public CastleController GetCastleController(string castleName)
    {
        List<CastleController> castleControllerList = castleControllerDictionary.ValuesToList();
        foreach (CastleController castle in castleControllerList)
        {
            if (castle.name == castleName)
            {
                return castle;
            }
        }
        return null;
    }

    /// <summary>
    /// AddIfDoesNotContain keeps each controller once even if the game info lists a castle twice.
    /// </summary>
    public List<CastleController> CreateCastleControllerListWithFreeHeroes()
    {
        List<CastleInfo> castlesWithFreeHeroes = MapController.Current.gameInfo.CreateCastlesWithFreeHeroes();
        List<CastleController> list = new List<CastleController>();
        foreach (CastleInfo castleInfo in castlesWithFreeHeroes)
        {
            list.AddIfDoesNotContain(castleControllerDictionary[castleInfo.identifier]);
        }
        return list;
    }

    /// <summary>
    /// Walks the lord's castles in dictionary order and returns the first whose castle reports
    /// HasLord, or null when none does.
    /// </summary>
    public CastleController CapitalOfKingdom(int lordIdentifier)
    {
        List<CastleController> list = CreateCastleControllerListWithLord(lordIdentifier);
        foreach (CastleController castleController in list)
        {
            if (castleController.castleInfo.HasLord())
                return castleController;
        }
        return null;
    }

    public List<CastleController> CreateCastleControllerListAlliance(int lordIdentifier)
    {
        return CreateCastleControllerList(MapController.Current.gameInfo.GetLordInfo(lordIdentifier).
                                          CreateAllianceCastleInfoList());
    }

    /// <summary>
    /// Starts from the castles in any kingdom, drops this lord's castles, then keeps those whose
    /// castle is not allied with the lord.
    /// </summary>
    public List<CastleController> CreateCastleControllerListAllyPossible(int lordIdentifier)
    {
        LordInfo lordInfo = MapController.Current.gameInfo.GetLordInfo(lordIdentifier);
        List<CastleController> listOthersLordWithoutLord =
            this.CreateCastleControllerListWithoutLord(
                this.CreateCastleControllerListWithLord(), lordIdentifier);
        List<CastleController> allyPossibleList = new List<CastleController>();
        foreach (CastleController someone in listOthersLordWithoutLord)
        {
            if (!someone.castleInfo.IsAlliance(lordIdentifier))
                allyPossibleList.Add(someone);
        }
        return allyPossibleList;
    }

    public void UpdateIconRuledByPlayer()
    {
        // Only castles whose lord is the player's lord are refreshed; icons on other castles are
        // left as they are.
        List<CastleController> listPlayer = CreateCastleControllerListWithLord(MapController.Current.gameInfo.playerLordIdentifier);
        foreach (CastleController castle in listPlayer)
        {
            castle.UpdateIconRuledByPlayer();
        }
    }
}
