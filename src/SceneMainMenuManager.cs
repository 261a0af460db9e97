/*
 * Runs the main menu. On awake it stores itself in the static Current, wakes the streaming-assets
 * info manager, keeps the screen from sleeping and starts the menu music. Most buttons stop the
 * music, play a select sound and set checkAdditiveSceneAlive, then push a scene or open a store
 * page. OnUpdate restarts the music once only one scene is loaded again. The new-game button
 * instead loads scenario selection with the music left playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMainMenuManager : XScene<SceneMainMenuManager>
{
	public static SceneMainMenuManager Current = null;

	bool checkAdditiveSceneAlive = false;


	/// <summary>
	/// Being static, the flag outlives this scene instance, so the ad setup in OnStart runs once
	/// per application run rather than on every return to the menu.
	/// </summary>
	public static bool initializedAdmob = false;

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		XStreamingAssetsInfoManager.Instance.WakeUp();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		checkAdditiveSceneAlive = false;

		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.MenuBackground, true);
	}

	protected override void OnStart()
	{
		base.OnStart();
		if(!initializedAdmob)
		{
			initializedAdmob = true;
			XSingletonMonoObject<OptionManager>.Instance.AwakeAdmob();
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// A sceneCount of 1 means no additive scene is loaded any more. The flag keeps the music
		// from being restarted every frame and limits it to returns from a button action.
		if(checkAdditiveSceneAlive && SceneManager.sceneCount == 1)
		{
			checkAdditiveSceneAlive = false;
			// Additive Scene has finished
			AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.MenuBackground, true);
		}
	}

	public void OnButtonNewGameClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		XSingletonMonoObject<XSceneManager>.Instance.LoadScene("SceneSelectScenario");
	}
	
	public void OnButtonLoadGameClicked()
	{
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		checkAdditiveSceneAlive = true;
		XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneGameLoad");
	}
	
	public void OnButtonSettingClicked()
	{
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		checkAdditiveSceneAlive = true;
		XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneOption");
	}
	
	public void OnButtonMoreGamesClicked()
	{
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		checkAdditiveSceneAlive = true;
		XOpenMarket.OpenPublisherAppList("WeltaRa");
	}

	public void OnButtonRateThisAppClicked()
	{
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		checkAdditiveSceneAlive = true;
		XOpenMarket.OpenAppPage("com.weltara.TheKingsMini");
	}

	public void OnButtonUpgradeClicked()
	{
		AudioClipManager.Current.Stop();
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect, false);
		checkAdditiveSceneAlive = true;
		XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneDonate");
	}

	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();

		// Quits only when the active scene is the main menu itself; with another scene active, the
		// press does nothing here.
		if(SceneManager.GetActiveScene().name == "SceneMainMenu")
		{
			Application.Quit();
		}
	}
}
