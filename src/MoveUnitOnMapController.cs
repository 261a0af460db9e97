/*
 * Moves an image through a list of waypoints in local coordinates at a constant speed. On arrival
 * it reports to MoveUnitOnMapManager and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoveUnitOnMapController : XMonoObject
{
	/// <summary>
	/// The numeric order of these values indexes MoveUnitOnMapManager.unitSprites.
	/// </summary>
	public enum Type
	{
		Cart,
		Horseman,
		Hero,
		Army,
		BattleUnit
	}

	List<Vector2> wayPointList;
	float speed;

	public void Initialize(Sprite sprite, List<Vector2> wayPointList, float speed)
	{
		this.wayPointList = wayPointList;
		this.speed = speed;
		GetComponent<Image>().sprite = sprite;
		// The first waypoint becomes the start position and is removed from the caller's own list.
		if (wayPointList.Count > 0)
		{
			transform.localPosition = wayPointList.FirstItem();
			wayPointList.RemoveFirstItem();
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (wayPointList == null)
		{
			return;
		}

		// Each frame may travel speed times deltaTime. Close waypoints can be passed in one frame:
		// with a speed of 120 and a deltaTime of 0.05 the budget is 6, so a waypoint 4 away is
		// reached and 2 more is travelled toward the next one.
		float distanceToMove = speed * Time.deltaTime;
		while (wayPointList.Count > 0)
		{
			Vector2 position = transform.localPosition.ToVector2();
			Vector2 wayPoint = wayPointList.FirstItem();
			float dx = wayPoint.x - position.x;
			float dy = wayPoint.y - position.y;
			float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
			if (distance > distanceToMove)
			{
				transform.localPosition = XVector2Helper.Create(position.x + dx * distanceToMove / distance, position.y + dy * distanceToMove / distance);
				return;
			}
			transform.localPosition = wayPoint;
			distanceToMove -= distance;
			wayPointList.RemoveFirstItem();
		}

		// Setting the list to null stops any further movement before the destroy takes effect. A
		// unit given only its start point arrives on its first update.
		wayPointList = null;
		MoveUnitOnMapManager.Current.OnUnitArrived(this);
		Destroy();
	}
}
