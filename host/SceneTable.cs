// The scene table: for each scene that the scripts load, the objects it holds, as the Unity editor would
// have set them up. Art and sound are blank placeholders named after what they stand for.
using System;
using UnityEngine;

public static class SceneTable
{
	/// <summary>
	/// Each scene name the scripts load is paired with the builder that fills it, and this has to
	/// run before the first LoadScene.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("SceneMainMenu", BuildSceneMainMenu);
		Engine.RegisterScene("SceneOption", BuildSceneOption);
		Engine.RegisterScene("SceneDonate", BuildSceneDonate);
		Engine.RegisterScene("SceneSelectScenario", BuildSceneSelectScenario);
		Engine.RegisterScene("ScenePlay", BuildScenePlay);
		Engine.RegisterScene("SceneInitializeGame", BuildSceneInitializeGame);
		Engine.RegisterScene("SceneEnding", BuildSceneEnding);
		Engine.RegisterScene("SceneInGameMenu", BuildSceneInGameMenu);
		Engine.RegisterScene("SceneGameLoad", BuildSceneGameLoad);
	}

	// Makes an object named after the component (or NAME), sets what the editor would set, then wakes it.
	static T Make<T>(Action<T> setup = null, string name = null, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name ?? typeof(T).Name);
		// Keeping the object inactive until setup has run means the wake-up that comes with
		// SetActive(true) already sees the fields setup assigned, as it would with fields set in
		// the editor.
		gameObject.SetActive(false);
		if (parent != null)
		{
			// The parent is set before the component is added, so children made inside another
			// object's setup are already under it when they wake.
			gameObject.transform.SetParent(parent);
		}
		T component = gameObject.AddComponent<T>();
		if (setup != null)
		{
			setup(component);
		}
		gameObject.SetActive(true);
		return component;
	}

	// A prefab: an inactive template object with its component, copied by Instantiate.
	static GameObject Prefab<T>(Action<T> setup = null) where T : Component
	{
		// A prefab is never activated, so its template never wakes; only the copies made by
		// Instantiate do.
		GameObject gameObject = new GameObject(typeof(T).Name + "Prefab");
		gameObject.SetActive(false);
		T component = gameObject.AddComponent<T>();
		if (setup != null)
		{
			setup(component);
		}
		return gameObject;
	}

	static int Count(Type enumType)
	{
		// Counts the members of an enum; a three-member enum gives 3.
		return Enum.GetValues(enumType).Length;
	}

	static Sprite[] Sprites(string name, int count)
	{
		// Sprites are named by base name and index, so Sprites("Hero", 3) gives Hero0, Hero1 and
		// Hero2.
		Sprite[] sprites = new Sprite[count];
		for (int index = 0; index < count; index++)
		{
			sprites[index] = new Sprite(name + index);
		}
		return sprites;
	}

	// The array also holds the clips that the scripts play by bare number (17 and 21: diplomacy and scout answers).
	static AudioClip[] AudioClips()
	{
		string[] names = Enum.GetNames(typeof(AudioClipManager.AudioClipIdentifier));
		// The array gets at least 22 entries so that indexes 17 and 21 exist; if the enum had 18
		// names, indexes 18 to 21 would be named Sound18 to Sound21.
		AudioClip[] clips = new AudioClip[Math.Max(names.Length, 22)];
		for (int index = 0; index < clips.Length; index++)
		{
			string name = index < names.Length ? names[index] : "Sound" + index;
			// Clips starting with "UI" last 0.3 s, the extra "Sound" clips 2 s, and all others 30
			// s; AudioSource.isPlaying compares elapsed time against this length.
			clips[index] = new AudioClip(name, name.StartsWith("UI") ? 0.3f : name.StartsWith("Sound") ? 2.0f : 30.0f);
		}
		return clips;
	}

	static void MakeAudioClipManager()
	{
		Make<AudioClipManager>(manager => manager.audioClipArray = AudioClips());
	}

	static void BuildSceneMainMenu()
	{
		MakeAudioClipManager();
		Make<SceneMainMenuManager>();
	}

	static void BuildSceneSelectScenario()
	{
		MakeAudioClipManager();
		Make<SceneSelectScenarioManager>();
	}

	static GameObject[] BattleInfoCards(Transform parent, string side)
	{
		GameObject[] cards = new GameObject[3];
		for (int index = 0; index < cards.Length; index++)
		{
			// Each card, named for example CardLeft0, gets a child called Flag with a
			// NationFlagController, made while the card is still inactive.
			cards[index] = Make<BattleInfoCardController>(card => Make<NationFlagController>(null, "Flag", card.transform), "Card" + side + index, parent).gameObject;
		}
		return cards;
	}

	static void BuildScenePlay()
	{
		MakeAudioClipManager();
		// 51 sprites cover indexes 0 through 50, the range of hero identifiers that
		// THEKING_HERO_INFO_ORIGINAL describes.
		Make<HeroSpriteManager>(manager => manager.heroSpriteArray = Sprites("Hero", 51));
		Make<CastleSpriteManager>(manager =>
		{
			manager.castleBaseSprite = new Sprite("CastleBase");
			// SMALL is 1, so LARGE is 3; adding 1 gives 4 rows, times the CursorColor count, which
			// gives 8 sprites if CursorColor had two values.
			manager.castleSpriteArray = Sprites("Castle", ((int)ScriptDefinition.THEKING_CITY_CASTLE_SIZE.THEKING_CITY_CASTLE_SIZE_LARGE + 1) * Count(typeof(CastleController.CursorColor)));
			manager.castleEventSpriteArray = Sprites("CastleEvent", Count(typeof(CastleEventGenerator.Event)) - 2);
		});
		Make<NationFlagManager>(manager =>
		{
			manager.flagPrefab = Prefab<NationFlagController>();
			manager.flagSprites = Sprites("Flag", 8);
		});
		Make<MapController>();
		Make<MapCamera>();
		Make<MapPathFinder>();
		Make<CastleManager>(manager =>
		{
			manager.castlePrefab = Prefab<CastleController>();
			manager.spriteArrayIconPlayer = Sprites("IconPlayer", Count(typeof(CastleManager.IconPlayer)));
		});
		Make<MoveUnitOnMapManager>(manager =>
		{
			manager.unitPrefab = Prefab<MoveUnitOnMapController>();
			manager.unitSprites = Sprites("Unit", Count(typeof(MoveUnitOnMapController.Type)));
		});
		Make<CalenderController>();
		Make<ActionPointController>();
		Make<MessageBarController>();
		Make<PlayerLordInfoCardController>();
		Make<OtherLordInfoCardController>();
		Make<CastleInfoCardController>();
		Make<MilitaryInfoCardController>();
		Make<DevelopInfoCardController>();
		Make<CommandInfoCardController>(card =>
		{
			card.backgroundSpriteArray = Sprites("CommandInfoBackground", Count(typeof(CommandInfoCardController.BackgroundType)));
			card.titleSpriteArray = Sprites("CommandInfoTitle", Count(typeof(CommandInfoCardController.TitleImageType)));
		});
		Make<CastleMainCommandController>();
		Make<CastleSubCommandController>();
		Make<CostPanelController>(panel => panel.numberSpriteArray = Sprites("Number", 10));
		Make<CommonScrollListController>(list => list.slotHeroPrefab = Prefab<CommonScrollSlotHero>());
		Make<RecruitPopupController>();
		Make<PopupWithTwoButtonsController>();
		Make<NoticePopupController>();
		Make<EventPopupController>(popup => popup.titleSpriteArray = Sprites("EventTitle", Count(typeof(EventPopupController.TitleImage))));
		Make<BattlePrepareCardController>(card =>
		{
			// There is one slot for each army type value below Max, each a child named "Slot" plus
			// the type's name.
			card.slotObjectArray = new GameObject[(int)ArmyInfo.Type.Max];
			for (int index = 0; index < card.slotObjectArray.Length; index++)
			{
				ArmyInfo.Type armyType = (ArmyInfo.Type)index;
				// Make runs setup before it returns, so each slot receives its own armyType during
				// the same loop pass.
				card.slotObjectArray[index] = Make<BattlePrepareCardSlot>(slot => slot.armyType = armyType, "Slot" + armyType, card.transform).gameObject;
			}
		});
		Make<WarInfoCardController>(card =>
		{
			for (int index = 0; index < 2; index++)
			{
				Make<NationFlagController>(null, "Flag", card.transform.Find("Slot" + index));
			}
		});
		Make<BattleInfoCardManager>(manager =>
		{
			// Both card arrays are built while the manager is still inactive and are parented
			// under it.
			manager.battleInfoCardArrayLeft = BattleInfoCards(manager.transform, "Left");
			manager.battleInfoCardArrayRight = BattleInfoCards(manager.transform, "Right");
			manager.backgroundSpriteForSlotNormal = new Sprite("SlotNormal");
			manager.backgroundSpriteForSlotDefenseCastle = new Sprite("SlotDefenseCastle");
			// Two four-frame effect animations named Left and Right.
			Make<XSimpleAnimationController>(effect => effect.spriteArray = Sprites("EffectLeft", 4), "Left", manager.transform.Find("Effect"));
			Make<XSimpleAnimationController>(effect => effect.spriteArray = Sprites("EffectRight", 4), "Right", manager.transform.Find("Effect"));
		});
		Make<BattleResultController>();
		// The auto-battle unit is a prefab whose animation has four frames, copied for each unit
		// shown.
		Make<AutoBattleController>(controller => controller.autoBattleUnitPrefab = Prefab<XSimpleAnimationController>(unit => unit.spriteArray = Sprites("AutoBattleUnit", 4)));
		Make<ButtonBackController>();
		Make<ButtonConfirmController>();
		Make<ButtonOptionController>();
		Make<ButtonTurnOverController>();
		// ScenePlayManager is made last, so every other object of the scene already exists and is
		// awake when it wakes.
		Make<ScenePlayManager>();
	}

	static void BuildSceneInitializeGame()
	{
		Make<SceneInitializeGameManager>();
	}

	// Loaded on top of ScenePlay: the play scene's AudioClipManager plays its music.
	static void BuildSceneEnding()
	{
		// Index 0 holds the bad ending title and index 1 the good one.
		Make<SceneEndingManager>(manager => manager.titleSpriteArray = new Sprite[] { new Sprite("EndingTitleBad"), new Sprite("EndingTitleGood") });
	}

	static void BuildSceneOption()
	{
		Make<SceneOptionManager>();
	}

	static void BuildSceneInGameMenu()
	{
		Make<SceneInGameMenuManager>();
	}

	static void BuildSceneGameLoad()
	{
		Make<SceneGameLoadManager>();
	}

	static void BuildSceneDonate()
	{
		Make<SceneDonateManager>();
	}
}
