/*
 * Converts between gold and food at a price set by the game's food price setting: index 0, 1 or 2
 * gives 0.5, 1 or 1.5 gold per food.
 */
using UnityEngine;

public class MarketInfo
{
	public MarketInfo()
	{

	}

	public static float FoodPrice(DateInfo dateInfo)
	{
		float[] foodPrice = {0.5f, 1f, 1.5f};
		return 1f * foodPrice[(int)MapController.Current.gameInfo.foodPrice];
	}

	public static float FoodAmountWithGold(DateInfo dateInfo, int gold)
	{
		return gold / FoodPrice(dateInfo);
	}

	/// <summary>
	/// Truncates toward zero but never returns less than 1: 1 food at 0.5 gives 0, returned as 1.
	/// </summary>
	public static int GoldAmountWithFood(DateInfo dateInfo, int food)
	{
		int goldAmount = (int)(FoodPrice(dateInfo) * food);
		if (goldAmount == 0)
			goldAmount = 1;
		return goldAmount;
	}
}
