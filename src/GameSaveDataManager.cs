/*
 * Keeps one GameSaveSlot for each Slot value, each bound to its own file in persistent storage,
 * and reads any existing file at startup. A slot loads by deserializing a new GameInfo from the
 * stored stream, and saves by serializing one into memory and then replacing the file.
 */
using System.Collections.Generic;


public class GameSaveDataManager : XSingletonMonoObject<GameSaveDataManager>
{
    /// <summary>
    /// The values double as indexes into saveSlotList and into the file-name map; Max is the count,
    /// not a slot.
    /// </summary>
    public enum Slot
    {
        SlotAuto = 0,
        Slot0 = 1,
        Slot1 = 2,
        Slot2 = 3,
        Max = 4
    }

    List<GameSaveSlot> saveSlotList;

    public GameInfo CurrentPlayingGameInfo;

    protected override void OnAwake()
    {
        base.OnAwake();

        PrepareSaveSlots();
    }

    public int SaveSlotCount()
    {
        return (int)Slot.Max;
    }

    public GameSaveSlot SaveSlot(
        Slot slot)
    {
        return saveSlotList[(int)slot];
    }

    void PrepareSaveSlots()
    {
        saveSlotList = new List<GameSaveSlot>();
        // Slots are added in enum order, so the list index equals the Slot value that SaveSlot
        // uses.
        for (Slot slot = Slot.SlotAuto; slot < Slot.Max; ++slot)
        {
            string filePath = SaveSlotFilePath(slot);
            GameSaveSlot saveSlot = new GameSaveSlot(slot, filePath);
            saveSlotList.Add(saveSlot);
            if (saveSlot.SaveFileExists())
            {
                saveSlot.Load();
            }
        }
    }

    string SaveSlotFilePath(Slot saveSlot)
    {
        string[] map = new string[(int)Slot.Max] {
            "saveSlotAuto.sav",
            "saveSlot0.sav",
            "saveSlot1.sav",
            "saveSlot2.sav"
            };

        return map[(int)saveSlot];
    }
}

public class GameSaveSlot
{
    public static GameInfo CurrentLoadingGameInfo;

    public GameSaveSlot(
        GameSaveDataManager.Slot slot,
        string relativeFilePathInPersistentArea)
    {
        this.slot = slot;
        this.relativeFilePathInPersistentArea = relativeFilePathInPersistentArea;
    }

    public string relativeFilePathInPersistentArea
    {
        get;
        private set;
    }

    public GameSaveDataManager.Slot slot;

	public GameInfo Load()
	{
        // A slot with no file yields null rather than an empty game.
        if (!SaveFileExists())
        {
            return null;
        }

        XMemoryStream stream = XPersistentDataManager.Load(relativeFilePathInPersistentArea);
        GameInfo gameInfoToRestore = new GameInfo();
        // The object being restored is reachable through this static field only while ReadFrom
        // runs; afterwards the field is null again.
        CurrentLoadingGameInfo = gameInfoToRestore;
        CurrentLoadingGameInfo.ReadFrom(stream);
        CurrentLoadingGameInfo = null;
        return gameInfoToRestore;
    }

    public void Save(
        GameInfo gameInfoToSave)
    {
        XMemoryStream stream = new XMemoryStream();
        gameInfoToSave.WriteTo(stream);
        // Rewinds to the start after writing, before the stream is handed to the save.
        stream.Position = 0;
        if (SaveFileExists())
        {
            SaveFileRemove();
        }
        XPersistentDataManager.Save(stream, relativeFilePathInPersistentArea);
    }

    public bool SaveFileExists()
    {
        return XPersistentDataManager.Exists(relativeFilePathInPersistentArea);
    }

    public void SaveFileRemove()
    {
        XPersistentDataManager.Remove(relativeFilePathInPersistentArea);
    }

    public string SlotName()
    {
        switch(slot)
        {
        case GameSaveDataManager.Slot.SlotAuto:
            return "Autosave";
        case GameSaveDataManager.Slot.Slot0:
            return "Slot 0";
        case GameSaveDataManager.Slot.Slot1:
            return "Slot 1";
        case GameSaveDataManager.Slot.Slot2:
            return "Slot 2";
        default:
            // Max, or any value outside the enum, gives null.
            return null;
        }
    }
}
