/*
 * Unlocks camera input, then loads SceneEnding additively, so the current scene stays loaded
 * beneath it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ScenePlayStateShowEnding : ScenePlayFSMState
{
	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		MapCamera.Current.ProcessPlayerInputUnLock ();
		SceneManager.LoadScene ("SceneEnding", LoadSceneMode.Additive);
	}
	#endregion
}
