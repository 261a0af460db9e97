/*
 * Fills and positions one info card for a battle unit. OnAwake records the card's starting local
 * position and hides the card. Open shows it and writes the castle, flag, commander and wall
 * details, then UpdateVariableContents refreshes the values that change during battle. The two
 * Position methods move the card relative to recorded starting positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoCardController : XMonoObject {

	public int slotIndex;
	public CastleController castleController { get; private set; }
	public BattleUnit battleUnit { get; private set; }
	public Vector2 originalPosition { get; private set; }

	GameObject castleWallInfo;

    protected override void OnAwake () {
        base.OnAwake ();
        // This is recorded before anything moves the card, so PositionRestore and PositionMiddleOf
        // work from the layout position.
        originalPosition = transform.localPosition.ToVector2 ();
        Close ();
    }

    public void Open (CastleController castleController, BattleUnit battleUnit) {
        Active (true);
		this.castleController = castleController;
		this.battleUnit = battleUnit;
		transform.FindChild ("CastleName").GetComponent<Text> ().text = this.castleController.castleInfo.baseInfo.name;
		// The flag comes from the castle's lord: heroLordIdentifier selects the lord in the game
		// info, and that lord's flagIdentifier selects the flag data.
		if (castleController.castleInfo.BelongToAnyKingdom ()) {
			transform.FindChild ("Flag").gameObject.SetActive (true);
			transform.FindChild ("Flag").GetComponent<NationFlagController>().Active (true);
			transform.FindChild ("Flag").GetComponent<NationFlagController>().TurnOn (NationFlagManager.Current.GetFlagData (MapController.Current.gameInfo.GetLordInfo (castleController.castleInfo.heroLordIdentifier).flagIdentifier));
		} else {
			transform.FindChild ("Flag").gameObject.SetActive (false);
		}

		if (battleUnit.hasCommander) {
			transform.FindChild ("CommanderFace").GetComponent<Image> ().sprite = HeroSpriteManager.Current.HeroSprite (battleUnit.generalCommanderIdentifier);
			transform.FindChild ("CommanderName").GetComponent<Text> ().text = MapController.Current.gameInfo.heroInfoDictionary [battleUnit.generalCommanderIdentifier].name;
			transform.FindChild ("CommanderWar").GetComponent<Text> ().text = "Total War : " + battleUnit.commandersTotalWar.ToString ();
		} else {
			// Without a commander, the face uses the fixed sprite identifier 51 and the war total
			// reads 0.
			transform.FindChild ("CommanderFace").GetComponent<Image> ().sprite = HeroSpriteManager.Current.HeroSprite (51);
			transform.FindChild ("CommanderName").GetComponent<Text> ().text = "No commander";
			transform.FindChild ("CommanderWar").GetComponent<Text> ().text = "Total War : 0";
		}

		// The wall label is looked up on the first Open and cached after that.
		if (castleWallInfo == null) {
			castleWallInfo = transform.FindChild ("TextCastleWall").gameObject;
		}
		if (this.battleUnit.hasCastleWall) {
			castleWallInfo.SetActive (true);
		} else {
			castleWallInfo.SetActive (false);
		}

		// This runs last because the refresh reads battleUnit, which Open has just set.
		UpdateVariableContents ();
    }

    public void Close () {
        Active (false);
    }

	public void UpdateVariableContents () {
		transform.FindChild ("TextSoldiers").transform.FindChild ("Value").GetComponent<Text> ().text = battleUnit.ArmyAmount ().ToString ();
		// The int cast truncates power, so 12.9 shows as 12.
		transform.FindChild ("TextPower").transform.FindChild ("Value").GetComponent<Text> ().text = ((int)battleUnit.Power ()).ToString ();
		transform.FindChild ("TextFood").transform.FindChild ("Value").GetComponent<Text> ().text = battleUnit.foodRemaining.ToString ();
		// Power and food turn red when food is zero or below.
		if (battleUnit.foodRemaining > 0) {
			transform.FindChild ("TextPower").transform.FindChild ("Value").GetComponent<Text> ().color = Color.white;
			transform.FindChild ("TextFood").transform.FindChild ("Value").GetComponent<Text> ().color = Color.white;
		} else {
			transform.FindChild ("TextPower").transform.FindChild ("Value").GetComponent<Text> ().color = Color.red;
			transform.FindChild ("TextFood").transform.FindChild ("Value").GetComponent<Text> ().color = Color.red;
		}
		// The wall value is written only for units that have a wall; for other units Open has
		// already hidden the label.
		if (battleUnit.hasCastleWall) {
			transform.FindChild ("TextCastleWall").transform.FindChild ("Value").GetComponent<Text> ().text = battleUnit.castleWall.ToString ();
		}
	}

	public void PositionRestore () {
		transform.localPosition = originalPosition;
	}

	public void PositionMiddleOf (BattleInfoCardController controllerA, BattleInfoCardController controllerB) {
		// Keeps this card's own x and sets y to the average of the two cards' original y values;
		// originals at 100 and -100 put the card at 0.
		transform.localPosition = XVector2Helper.Create(originalPosition.x, (controllerA.originalPosition.y + controllerB.originalPosition.y) / 2);
	}
}
