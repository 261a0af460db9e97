/*
 * Holds the flag sprites and returns one by index. An index outside the array throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

public class NationFlagManager : XMonoObject
{
	public static NationFlagManager Current;

	public GameObject flagPrefab;
	public Sprite[] flagSprites;

	protected override void OnAwake()
	{
		base.OnAwake();
		Current = this;
	}

	public Sprite GetFlagData(int flagIdentifier)
	{
		return flagSprites[flagIdentifier];
	}
}
