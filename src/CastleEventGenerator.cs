/*
 * Rolls a random map-wide castle event and chooses which castles it hits. CreateEvent first checks
 * a global chance set by disasterFrequency, then draws one event kind and walks all castles in the
 * game info. It skips castles that already carry an event and applies a per-castle check: loyalty
 * for revolts, the disasterOccurrentProbabilityOfCastle setting for every other kind. Each chosen
 * castle is tagged through SetCastleEvent as soon as it is picked. EventString, MaxTurn and
 * GetType supply the text, turn count and good or bad category for an event kind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CastleEventGenerator : XSingleton<CastleEventGenerator>
{
    /// <summary>
    /// Ordinals index the eventString array. None must stay 0, because random draws start at 1 and
    /// castles use None to mean that no event is active.
    /// </summary>
    public enum Event
    {
        None = 0,
        Epidemic,           // 역병 -> 인구 감소
        Prosperous,         // 번영 -> 금 증가
	    RichHarvest,        // 풍년 -> 식량 증가

        //Negative
        Revolt,             // 반란 -> 방어도 감소
        Flood,              // 홍수 -> 식량 감소
	    Famine,             // 기근 -> 식량 감소
        Desertion,          // 탈영 -> 병사 감소
        Max
    }

    public enum Type
    {
        Good,
        Bad
    }

    public class CastleEvent
    {
        public Event eventIdentifier;
        public string eventString;

        public List<CastleInfo> castleList;
    }

	public CastleEventGenerator() { }

    public string EventString( Event eventIdentifier )
    {
        // The array order must match the Event enum; None maps to an empty string.
        string[] eventString = {
            string.Empty,               // GAME_CASTLEEVENT_NONE
            "Epidemic is spreading!\n( Penalty : Population )",             // 'epidemic'
            "Castles are in prosperous!\n( Bonus : Gold )",             // 'prosperous'
            "Farmers are having a great big smile!\n( Bonus : Food )",            // 'richHarvest'
            "People revolted against their rulers!\n( Penalty : Castle wall, Army )",               // 'revolt'
            "Rivers flooded!\n( Penalty : Farm )",             // 'flood'
            "Farmers are badly in need of rain now.\n( Penalty : Food )",              // 'famine'
            "Soldiers are runing away!\n( Penalty : Army )"             // 'desertion'
        };

        return eventString[(int)eventIdentifier];
    }

    public static int MaxTurn( Event eventIdentifier )
    {
        switch( eventIdentifier )
        {
            case Event.Epidemic:
                return 6;
            case Event.Prosperous:
                return 6;
            case Event.RichHarvest:
                return 3;
            case Event.Revolt:
                return 3;
            case Event.Flood:
                return 3;
            case Event.Famine:
                return 3;
            case Event.Desertion:
                return 6;
        }

        // None and Max fall through to 1.
        return 1;
    }

    public static Type GetType( Event eventIdentifier )
    {
        switch( eventIdentifier )
        {
            case Event.Epidemic:
            case Event.Revolt:
            case Event.Flood:
            case Event.Famine:
            case Event.Desertion:
                return Type.Bad;
            case Event.Prosperous:
            case Event.RichHarvest:
                return Type.Good;
        }

        // None and Max fall through to Good.
        return Type.Good;
    }

    public CastleEvent CreateEvent()
    {
        CastleEvent castleEvent = new CastleEvent();

        float[] eventFrequencyProbability = { 0.25f, 0.5f, 0.75f };
        float probability = eventFrequencyProbability[(int)MapController.Current.gameInfo.disasterFrequency];
        // Example: disasterFrequency index 1 gives 0.5, so a roll above 0.5 returns None with
        // eventString and castleList left null.
        if (UnityEngine.Random.Range(0.0f, 1.0f) > probability)
        {
            castleEvent.eventIdentifier = Event.None;
            return castleEvent;
        }

        // The integer Range includes 1 and excludes Max, so only real events are drawn.
        castleEvent.eventIdentifier = (Event)UnityEngine.Random.Range(1, (int)Event.Max);
        castleEvent.eventString = EventString(castleEvent.eventIdentifier);
        castleEvent.castleList = new List<CastleInfo>();

        List<CastleInfo> castleInfoList = MapController.Current.gameInfo.castleInfoDictionary.ValuesToList();
        foreach (var castle in castleInfoList)
        {
            // A castle never carries more than one event at a time.
            if ( castle.eventType != CastleEventGenerator.Event.None)
            {
                continue;
            }

            switch (castleEvent.eventIdentifier)
            {
                case Event.Revolt:
                    {
                        // Higher loyalty lowers the chance of revolt. Example: a loyalty rate of
                        // 0.8 lets the castle join about 20% of the time.
                        if (castle.LoyaltyRate() > UnityEngine.Random.Range(0.0f, 1.0f))
                        {
                            continue;
                        }
                        break;
                    }
                default:
                    {
                        int[] eventOccurrentProbability = { 10, 15, 20 };

                        // The roll is 0 to 99, and the castle joins when it is at or below the
                        // threshold. Example: a threshold of 15 accepts 16 of 100 values.
                        if (UnityEngine.Random.Range(0, 100) > eventOccurrentProbability[(int)MapController.Current.gameInfo.disasterOccurrentProbabilityOfCastle])
                        {
                            continue;
                        }
                        break;
                    }
            }
            castleEvent.castleList.Add(castle);
            castle.SetCastleEvent(castleEvent.eventIdentifier);
        }

        // With no castles hit, the result becomes None but keeps its event string and empty list,
        // and no castle has been tagged.
        if (castleEvent.castleList.Count == 0)
        {
            castleEvent.eventIdentifier = Event.None;
            return castleEvent;
        }

        return castleEvent;
    }
}
