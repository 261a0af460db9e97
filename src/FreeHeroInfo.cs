/*
 * Records a hero who serves no lord, together with the castle where that hero is currently found.
 * It is saved as the hero's identifier plus the castle identifier, and on load the hero is looked
 * up again by that identifier. Each turn MoveToLinkedCastle moves the hero to a random castle
 * linked to the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeHeroInfo : IXMemoryStream
{
	// public

	public HeroInfo heroInfo;
	public int castleIdentifier;

	// IXMemoryStream

	static int SaveVersion = 1;
	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write( SaveVersion );
		memoryStream.Write( this.heroInfo.identifier );
		memoryStream.Write( this.castleIdentifier );
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		int saveVersion = memoryStream.ReadInt();

		// The hero must already be in the loading game's hero dictionary, or the indexer throws
		// KeyNotFoundException.
		this.heroInfo = GameSaveSlot.CurrentLoadingGameInfo.heroInfoDictionary[memoryStream.ReadInt()];
		this.castleIdentifier = memoryStream.ReadInt();
	}

	// public
	public static Dictionary<int,FreeHeroInfo> CreateDictionary( List<FreeHeroInfo> infoList ) {
		Dictionary<int,FreeHeroInfo> result = new Dictionary<int,FreeHeroInfo>();
		foreach( var each in infoList ) {
			// If two entries share a hero identifier, Dictionary.Add throws ArgumentException.
			result.Add(each.heroInfo.identifier,each);
		}
		return result;
	}

	public void MoveToLinkedCastle() {
		var castleInfo = MapController.Current.gameInfo.GetCastle(castleIdentifier);
		this.castleIdentifier = castleInfo.linkedCastleInfoList.GetRandomItem().identifier;
	}


}
