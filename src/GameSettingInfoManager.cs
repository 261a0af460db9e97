/*
 * A singleton that holds how the next game starts: as a new or loaded game, from which save slot,
 * and with which scenario. On awake it defaults to a new game, the auto slot and the first
 * scenario that ScriptScenario lists.
 */
using UnityEngine;

public class GameSettingInfoManager : XSingletonMonoObject<GameSettingInfoManager>
{
	public enum PrepareType
	{
		NewGame,
		LoadGame
	}

	public PrepareType prepareType;
	public GameSaveDataManager.Slot prepareSavedGameDataSlot;
	public int scenarioIdentifier;

	protected override void OnAwake()
	{
		base.OnAwake();
		prepareType = PrepareType.NewGame;
		prepareSavedGameDataSlot = GameSaveDataManager.Slot.SlotAuto;
		scenarioIdentifier = XSingletonMonoObject<ScriptScenario>.Instance.ScenarioIdentifierList().FirstItem();
	}
}
