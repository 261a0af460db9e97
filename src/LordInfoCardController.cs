/*
 * Fills a lord card from the lord's LordInfo: face, name, castle and hero counts, soldiers, and
 * total gold and food, each written into a child Text found by name. Subclasses show a card
 * through OpenLord.
 */
using UnityEngine;
using UnityEngine.UI;

// base of PlayerLordInfoCardController and OtherLordInfoCardController; Current is the lord card shown last
public class LordInfoCardController : XMonoObject
{
	public static LordInfoCardController Current;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	public void Close()
	{
		Active(false);
	}

	protected void OpenLord(int lordIdentifier)
	{
		Active(true);

		// Reassigned here because several cards share this static. This way Current follows the
		// card opened last, not the one that woke last.
		Current = this;

		LordInfo lordInfo = MapController.Current.gameInfo.GetLordInfo(lordIdentifier);

		transform.FindChildRecursively("Face").GetComponent<Image>().sprite = HeroSpriteManager.Current.HeroSprite(lordIdentifier);
		SetText("TextName", lordInfo.GetHeroInfo().name);
		SetText("TextCastles", lordInfo.CreateCastleInfoList().Count.ToString());
		SetText("TextHeroes", lordInfo.HeroCount().ToString());
		SetText("TextSoldiers", lordInfo.ArmyAmount().ToString());
		SetText("TextGold", lordInfo.TotalGold().ToString());
		SetText("TextFood", lordInfo.TotalFood().ToString());
	}

	protected void SetText(string childName, string text)
	{
		transform.FindChildRecursively(childName).GetComponent<Text>().text = text;
	}
}
