/*
 * Shows a command info card. The background and title images are picked by enum index, and a title
 * and four name/value rows are written into children found by name. The card is hidden on awake
 * and published as Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandInfoCardController : XMonoObject
{
	public enum BackgroundType
	{
		Cost,
		Etc,
	}

	public enum TitleImageType
	{
		Military,
		Merch,
	}

	public static CommandInfoCardController Current;

	#region Sprite

	public Sprite[] backgroundSpriteArray;
	public Sprite[] titleSpriteArray;

	#endregion

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	// four rows of name and value: Row1Name, Row1Value .. Row4Name, Row4Value
	public void Open(BackgroundType backgroundType, string title, TitleImageType titleImageType,
	                 string name1, string value1, string name2, string value2,
	                 string name3, string value3, string name4, string value4)
	{
		Active(true);

		// Both sprite arrays are indexed by enum value, so each needs at least two entries in enum
		// order: Cost and Etc for the background, Military and Merch for the title image.
		GetComponent<Image>().sprite = backgroundSpriteArray[(int)backgroundType];
		transform.FindChildRecursively("TitleImage").GetComponent<Image>().sprite = titleSpriteArray[(int)titleImageType];
		transform.FindChildRecursively("Title").GetComponent<Text>().text = title;

		// Row r reads entries 2r and 2r+1. For example, the third row (r = 2) takes name3 and
		// value3 into Row3Name and Row3Value.
		string[] textArray = { name1, value1, name2, value2, name3, value3, name4, value4 };
		for (int row = 0; row < 4; row++)
		{
			transform.FindChildRecursively("Row" + (row + 1) + "Name").GetComponent<Text>().text = textArray[row * 2];
			transform.FindChildRecursively("Row" + (row + 1) + "Value").GetComponent<Text>().text = textArray[row * 2 + 1];
		}
	}

	public void Close()
	{
		Active(false);
	}
}
