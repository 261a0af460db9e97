/*
 * Stores one hero's identifier, state and whether it may still act this turn. It is saved and
 * loaded in that order through XMemoryStream. The hero's name and original stats are fetched from
 * the ScriptHero singleton by identifier, not stored. Static helpers build the recruit messages,
 * which branch on whether the castle belongs to the player, and hold identifier and ability rules.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroInfo : IXMemoryStream
{
	public enum State {
		Normal,
		Free,
	}
	// public

	public int identifier;
	public State state;
	public bool actionAvailableThisTurn;

	/// <summary>
	/// The name is looked up again on every access, so it follows the ScriptHero data for this
	/// identifier.
	/// </summary>
	public string name { get {return XSingletonMonoObject<ScriptHero>.Instance.Get(identifier).name;} }

	// IXMemoryStream

	static int SaveVersion = 1;
	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write( SaveVersion );
		memoryStream.Write( this.identifier );
		memoryStream.Write( (int)this.state );
		memoryStream.Write( this.actionAvailableThisTurn );
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		int saveVersion = memoryStream.ReadInt();
		this.identifier = memoryStream.ReadInt();
		this.state = (State) memoryStream.ReadInt();
		this.actionAvailableThisTurn = memoryStream.ReadBool();
	}

	// static public
	public static string MessageWhenRecruitSuccess( int castleIdentifier , int targetHeroIdentifier ) {
		string[] messageList = { "I will do my best!" };
		// There are three outcomes. For a castle the player rules directly, the hero speaks. For
		// another of the player's castles, a report is addressed to the lord. For an AI castle,
		// the owning lord's name is announced.
		if( MapController.Current.gameInfo.playerLordIdentifier == MapController.Current.gameInfo.GetCastle(castleIdentifier).heroLordIdentifier ) {
			if( MapController.Current.gameInfo.GetCastle(castleIdentifier).RuledByPlayer() ) {
				return messageList.GetRandomItem();
			} else {
				return "My lord" + "\n" + "Castle " + MapController.Current.gameInfo.GetCastle(castleIdentifier).baseInfo.name + " has recruited " + MapController.Current.gameInfo.heroInfoDictionary[targetHeroIdentifier].name + "!";
			}

		} else {
			return MapController.Current.gameInfo.GetLordInfo( MapController.Current.gameInfo.GetCastle(castleIdentifier).heroLordIdentifier ).GetHeroInfo().name + " has recruited " + MapController.Current.gameInfo.heroInfoDictionary[targetHeroIdentifier].name + ".";
		}
	}

	public static string MessageWhenRecruitFail() {
		string[] messageList = { "I don't think you need me." };
		return messageList.GetRandomItem();
	}

	public static string AbilityName( ScriptDefinition.THEKING_HERO_ABILITY_TYPE type ) {
		string[] abilityNameList = { "Intelligence" , "Power" , "Charm" };
		// The string order must match THEKING_HERO_ABILITY_TYPE, because the cast value is the
		// index.
		return abilityNameList[(int)type];
	}
	public static int AblilityMax() {
		return 100;
	}

	public static int HeroIdentifierNone() {
		return 0;
	}

	public static bool HeroIdentifierValid(int heroIdentifier) {
		// Valid identifiers are 1 to 50 inclusive. The none value 0 and any value of 51 or more
		// are invalid.
		if( heroIdentifier >= 1 && heroIdentifier < 51 ) return true;
		return false;
	}

	public void PrepareForNewTurn() {
		actionAvailableThisTurn = true;
	}

	public THEKING_HERO_INFO_ORIGINAL OriginalInfo() {
		return XSingletonMonoObject<ScriptHero>.Instance.Get(this.identifier);
	}

	public static bool Include( List<HeroInfo> heroInfoList , int heroIdentifier ) {
		foreach( HeroInfo each in heroInfoList ) {
			if( each.identifier == heroIdentifier ) return true;
		}
		return false;
	}

	public static Dictionary<int,HeroInfo> CreateDictionary( List<HeroInfo> heroInfoList ) {
		Dictionary<int,HeroInfo> dictionary = new Dictionary<int,HeroInfo>();
		foreach( HeroInfo each in heroInfoList ) {
			// A duplicate identifier makes Dictionary.Add throw ArgumentException.
			dictionary.Add(each.identifier, each);
		}
		return dictionary;
	}
		
}
