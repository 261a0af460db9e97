/*
 * Enters the shared develop command with the castle-wall type appended after the caller's
 * arguments.
 */
using UnityEngine;
using System;

public class ScenePlayStateSubCommandMilitaryBuildCastleWall : ScenePlayStateSubCommandDevelop 
{
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args.AddedArray<object>(args.Length, ScenePlayStateSubCommandDevelop.Type.MilitaryBuildCastleWall));
	}
}
