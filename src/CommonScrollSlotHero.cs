/*
 * Fills one hero row of a scrolling list with the hero's face, name and three ability values, all
 * looked up by hero identifier, and lets a caller highlight one ability. SetData first resets all
 * three ability labels to white text with no outline, so a reused slot drops any earlier
 * highlight. SetHighlight must therefore be called after SetData, and a later SetData clears the
 * highlight again.
 */
using UnityEngine;

public class CommonScrollSlotHero : CommonScrollSlot {

    /// <summary>
    /// Set only by SetData; it is the identifier the face, name and abilities were read from.
    /// </summary>
    public int heroIdentifier { get; private set; }

    //============================================================
    // Setter
    //============================================================
    // slotIndex : 슬롯 index
    // heroIdentifier : 0은 "장수 없음"
    public void SetData( int slotIndex, int heroIdentifier ) {
        this.slotIndex       = slotIndex;
        this.heroIdentifier  = heroIdentifier;

        transform.FindChild( "Face" ).  GetComponent<UnityEngine.UI.Image>().sprite = HeroSpriteManager.Current.HeroSprite( this.heroIdentifier );
        transform.FindChild( "Name" ).  GetComponent<UnityEngine.UI.Text >().text = XSingletonMonoObject<ScriptHero>.Instance.Get( heroIdentifier ).name;

        // Each label is put back to its plain look before its value is written, undoing a
        // highlight left from a previous hero in this slot.
        transform.FindChild( "ParameterInt" ).  GetComponent<UnityEngine.UI.Text >().color = Color.white;
        transform.FindChild( "ParameterInt" ).  GetComponent<UnityEngine.UI.Outline >().enabled = false;
        transform.FindChild( "ParameterInt" ).  GetComponent<UnityEngine.UI.Text >().text = XSingletonMonoObject<ScriptHero>.Instance.Get( heroIdentifier ).Ability( ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT ).ToString();

        transform.FindChild( "ParameterCharm" ).GetComponent<UnityEngine.UI.Text >().color = Color.white;
        transform.FindChild( "ParameterCharm" ).GetComponent<UnityEngine.UI.Outline >().enabled = false;
        transform.FindChild( "ParameterCharm" ).GetComponent<UnityEngine.UI.Text >().text = XSingletonMonoObject<ScriptHero>.Instance.Get( heroIdentifier ).Ability( ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM ).ToString();

        transform.FindChild( "ParameterWar" ).  GetComponent<UnityEngine.UI.Text >().color = Color.white;
        transform.FindChild( "ParameterWar" ).  GetComponent<UnityEngine.UI.Outline >().enabled = false;
        transform.FindChild( "ParameterWar" ).  GetComponent<UnityEngine.UI.Text >().text = XSingletonMonoObject<ScriptHero>.Instance.Get( heroIdentifier ).Ability( ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR ).ToString();
    }

    //============================================================
    // 강조되는 장수 능력
    //============================================================
    public void SetHighlight( ScriptDefinition.THEKING_HERO_ABILITY_TYPE type ) {
        // Only adds emphasis and never resets the other labels, so two calls with different types
        // leave both highlighted until the next SetData. A type outside these three changes
        // nothing.
        switch ( type ) {
        case ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_INT:
            // The red component 0.5882353 equals 150/255, giving a dark red with green and blue at
            // zero; the outline is switched on together with it.
            transform.FindChild( "ParameterInt" ).GetComponent<UnityEngine.UI.Text >().color   = XColorHelper.Create( 0.5882353f, 0.0f,        0.0f );
            transform.FindChild( "ParameterInt" ).GetComponent<UnityEngine.UI.Outline >().enabled = true;
            break;
        case ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM:
            transform.FindChild( "ParameterCharm" ).GetComponent<UnityEngine.UI.Text >().color   = XColorHelper.Create( 0.5882353f, 0.0f,        0.0f );
            transform.FindChild( "ParameterCharm" ).GetComponent<UnityEngine.UI.Outline >().enabled = true;
            break;
        case ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR:
            transform.FindChild( "ParameterWar" ).  GetComponent<UnityEngine.UI.Text >().color   = XColorHelper.Create( 0.5882353f, 0.0f,        0.0f );
            transform.FindChild( "ParameterWar" ).  GetComponent<UnityEngine.UI.Outline >().enabled = true;
            break;
        }
    }

} // public class CommonScrollSlotHero : CommonScrollSlot { // end
