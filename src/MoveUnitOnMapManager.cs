/*
 * Creates unit images that travel between castles and tracks them in movingUnitList until they
 * arrive. It notifies its listener each time the last one arrives. A unit follows the
 * castle-by-castle path when the player rules the source castle or the matching animation option
 * is on; otherwise its only waypoint is the destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveUnitOnMapManager : XMonoObject
{
	public interface EventListener
	{
		void MoveUnitOnMapManager_Event_AllObjectsActionFinished(MoveUnitOnMapManager manager);
	}

	public static MoveUnitOnMapManager Current;

	public GameObject unitPrefab;
	/// <summary>
	/// Indexed by MoveUnitOnMapController.Type, so there must be one sprite for each type.
	/// </summary>
	public Sprite[] unitSprites;

	/// <summary>
	/// Local units per second, because units multiply it by Time.deltaTime.
	/// </summary>
	const float Speed = 120f;

	EventListener eventListener;
	List<MoveUnitOnMapController> movingUnitList;

	protected override void OnAwake()
	{
		base.OnAwake();
		Current = this;
		movingUnitList = new List<MoveUnitOnMapController>();
	}

	public void RegisterEventListener(EventListener eventListener)
	{
		this.eventListener = eventListener;
	}

	public void Create(CastleController castleFrom, CastleController castleTo, MoveUnitOnMapController.Type type)
	{
		List<Vector2> wayPointList = new List<Vector2>();
		float speed = Speed;
		if (castleFrom.castleInfo.RuledByPlayer() || AnimationOn(castleFrom.castleInfo))
		{
			foreach (CastleInfo castleInfo in CreatePath(castleFrom.castleInfo, castleTo.castleInfo, type))
			{
				// The first path entry is the source castle, so the unit starts there.
				wayPointList.Add(castleInfo.GetEventListenerAs<CastleController>().transform.localPosition.ToVector2());
			}
			if (!castleFrom.castleInfo.RuledByPlayer())
			{
				// Only AI-ruled movement is scaled by the AI animation speed option.
				speed *= XSingletonMonoObject<OptionManager>.Instance.aiAnimationSpeed;
			}
		}
		else
		{
			// This single waypoint is used as the start position, so the unit appears at the
			// destination and arrives on its first update.
			wayPointList.Add(castleTo.transform.localPosition.ToVector2());
		}

		GameObject unitObject = Instantiate(unitPrefab) as GameObject;
		unitObject.SetActive(true);
		MoveUnitOnMapController unit = unitObject.GetComponent<MoveUnitOnMapController>();
		unit.name = type.ToString() + " from " + castleFrom.name + " to " + castleTo.name;
		// The map needs a direct child named "MoveUnitLayer" to hold the units.
		unit.transform.AttachTo(MapController.Current.transform.FindChild("MoveUnitLayer"));
		unit.Initialize(unitSprites[(int)type], wayPointList, speed);
		movingUnitList.Add(unit);
	}

	public void OnUnitArrived(MoveUnitOnMapController unit)
	{
		movingUnitList.Remove(unit);
		// Fires each time the list empties, so one burst of units produces one event. The listener
		// is optional.
		if (movingUnitList.Count == 0 && eventListener != null)
		{
			eventListener.MoveUnitOnMapManager_Event_AllObjectsActionFinished(this);
		}
	}

	bool AnimationOn(CastleInfo castleInfo)
	{
		// A castle the player owns but does not rule follows the player AI animation option. Every
		// other castle follows the enemy option.
		if (castleInfo.OwnedByPlayer())
		{
			return XSingletonMonoObject<OptionManager>.Instance.playerAIAnimation;
		}
		return XSingletonMonoObject<OptionManager>.Instance.enemyAIAnimation;
	}

	List<CastleInfo> CreatePath(CastleInfo castleFrom, CastleInfo castleTo, MoveUnitOnMapController.Type type)
	{
		List<CastleInfo> path = null;
		// Carts, armies and heroes first try a route through their own kingdom. Every type then
		// falls back to any route, and finally to a direct two-castle path.
		if (type == MoveUnitOnMapController.Type.Cart || type == MoveUnitOnMapController.Type.Army || type == MoveUnitOnMapController.Type.Hero)
		{
			path = MapPathFinder.Current.FindPath(castleFrom, castleTo, true);
		}
		if (path == null)
		{
			path = MapPathFinder.Current.FindPath(castleFrom, castleTo, false);
		}
		if (path == null)
		{
			path = new List<CastleInfo>();
			path.Add(castleFrom);
			path.Add(castleTo);
		}
		return path;
	}
}
