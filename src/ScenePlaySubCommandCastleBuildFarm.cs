/// <summary>
/// Enters the develop-command state with Type.BuildFarm appended after whatever arguments it
/// received.
/// </summary>
public class ScenePlaySubCommandCastleBuildFarm : ScenePlayStateSubCommandDevelop
{
	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args.AddedArray<object> (args.Length, ScenePlayStateSubCommandDevelop.Type.BuildFarm));
	}	
	#endregion
}
