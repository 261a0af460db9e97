/*
 * Fills one army row of a scrolling list: SetData writes the army's name, type image, soldier
 * count and training into named child objects, then hands the commander to SetCommander, which
 * shows or hides the commander face and refreshes the power label. SetCommander and UpdatePower
 * read armyInfo, so SetData must run before SetCommander is called on its own.
 */
using UnityEngine;

public class CommonScrollSlotArmy : CommonScrollSlot {

    public int commanderIdentifier { get; private set; }
    public ArmyInfo armyInfo { get; private set; }

    //============================================================
    // Setter
    //============================================================
    public void SetData( int slotIndex, int commanderIdentifier, ArmyInfo armyInfo ) {
        this.slotIndex = slotIndex;
        this.armyInfo = armyInfo;

        transform.FindChild( "Name" ).  GetComponent<UnityEngine.UI.Text >().text = this.armyInfo.ArmyName();
        // armySpriteArray is indexed by the numeric value of the army type, so it needs one sprite
        // per type in enum order.
        transform.FindChild( "ArmyImage" ).GetComponent<UnityEngine.UI.Image>().sprite    = armySpriteArray[ ( int ) this.armyInfo.type ];
        transform.FindChild( "ParameterAmount" ).   GetComponent<UnityEngine.UI.Text >().text = this.armyInfo.amount.ToString();
        transform.FindChild( "ParameterTraining" ). GetComponent<UnityEngine.UI.Text >().text = this.armyInfo.training.ToString();

        SetCommander( commanderIdentifier );
    }

    public void SetCommander( int commanderIdentifier ) {
        this.commanderIdentifier = commanderIdentifier;

        // Zero means no commander: the face image is disabled instead of being given a sprite.
        if ( commanderIdentifier == 0 ) {
            transform.FindChild( "CommanderFace" ).GetComponent<UnityEngine.UI.Image>().enabled = false;
        } else {
            transform.FindChild( "CommanderFace" ).GetComponent<UnityEngine.UI.Image>().enabled = true;
            transform.FindChild( "CommanderFace" ).GetComponent<UnityEngine.UI.Image>().sprite    = HeroSpriteManager.Current.HeroSprite( this.commanderIdentifier );
        }

        UpdatePower();
    }

    private void UpdatePower() {
        // The power is cast to int before display, so only a whole number is shown.
        transform.FindChild( "ParameterPower" ).GetComponent<UnityEngine.UI.Text>().text = ( ( int ) armyInfo.Power( true, true ) ).ToString();
    }

    //============================================================
    // Sprite
    //============================================================
    public Sprite[] armySpriteArray;

} // public class CommonScrollSlotArmy : CommonScrollSlot { // end
