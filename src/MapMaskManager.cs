/*
 * Exposes the most recently awakened instance through the static Current field, set in OnAwake.
 */
using UnityEngine;

public class MapMaskManager : XMonoObject 
{
  public static MapMaskManager Current;

  public MapMaskManager()
  {
  }

  protected override void OnAwake()
  {
    base.OnAwake();
    Current = this;
  }

  protected override void OnStart()
  {
  }
}
