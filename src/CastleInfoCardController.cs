/*
 * Fills a castle information card from a CastleController's CastleInfo: names, the lord's face,
 * resource parameters, soldier count, power and hero count. Each value goes into a child Text that
 * is found by name anywhere under the card, so each listed child name must exist. The card is
 * hidden on awake and published as Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleInfoCardController : XMonoObject
{
	public static CastleInfoCardController Current;

	public CastleController castleController { get; private set; }

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	public void Open(CastleController castleController)
	{
		Active(true);

		this.castleController = castleController;

		CastleInfo castleInfo = castleController.castleInfo;

		SetText("TextName", castleInfo.baseInfo.name);
		// Lord and ruler show "None" when the castle belongs to no kingdom or has no ruler, so
		// HeroName is only asked for a name when an identifier applies.
		SetText("TextLord", castleInfo.BelongToAnyKingdom() ? HeroName(castleInfo.heroLordIdentifier) : "None");
		SetText("TextRuler", castleInfo.HasRuler() ? HeroName(castleInfo.heroRulerIdentifier) : "None");
		transform.FindChildRecursively("LordFace").GetComponent<Image>().sprite = HeroSpriteManager.Current.HeroSprite(castleInfo.heroLordIdentifier);

		SetText("TextGold", castleInfo.parameterInfo.gold.ToString());
		SetText("TextFood", castleInfo.parameterInfo.food.ToString());
		SetText("TextPopulation", castleInfo.parameterInfo.population.ToString());
		SetText("TextRecruit", castleInfo.parameterInfo.recruit.ToString());
		SetText("TextLoyalty", castleInfo.parameterInfo.loyalty.ToString());
		SetText("TextFarm", castleInfo.parameterInfo.farm.ToString());
		SetText("TextMarket", castleInfo.parameterInfo.market.ToString());
		SetText("TextCastleWall", castleInfo.parameterInfo.castleWall.ToString());
		SetText("TextSoldiers", castleInfo.ArmyAmount().ToString());
		// Power(true) is cast to int for display, so any fractional part is dropped.
		SetText("TextPower", ((int)castleInfo.Power(true)).ToString());
		// The count of entries in heroInfoDictionary is the number of heroes stationed in the
		// castle.
		SetText("TextHeroes", castleInfo.heroInfoDictionary.Count.ToString());
	}

	public void Close()
	{
		Active(false);
	}

	private void SetText(string childName, string text)
	{
		transform.FindChildRecursively(childName).GetComponent<Text>().text = text;
	}

	private string HeroName(int heroIdentifier)
	{
		return XSingletonMonoObject<ScriptHero>.Instance.Get(heroIdentifier).name;
	}
}
