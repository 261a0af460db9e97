/*
 * Enters the develop command state with the received arguments plus the MilitaryTraining type.
 */
using UnityEngine;

public class ScenePlayStateSubCommandMilitaryTrain : ScenePlayStateSubCommandDevelop
{
  public override void OnStateEnter(params object[] args)
  {
    base.OnStateEnter(args.AddedArray(args.Length, ScenePlayStateSubCommandDevelop.Type.MilitaryTraining));
  }
}
