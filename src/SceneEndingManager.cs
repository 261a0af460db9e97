/*
 * Plays the end-of-game screen. On awake it chooses a bad or good ending from whether the player
 * still owns any castle, sets the matching title sprite and music, and locks map input. OnUpdate
 * then runs a timed fade-in and a steady show state. After a screen click it fades out, restores
 * input and loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneEndingManager : XScene<SceneEndingManager>
{
	enum Ending
	{
		Bad = 0,
		Good,

		Max
	}
	/// <summary>
	/// Indexed by the Ending value, so element 0 must be the bad title and element 1 the good one.
	/// </summary>
	public Sprite[] titleSpriteArray;

	Ending ending;

	Image endingBackground;
	Image endingTitle;
	Image endingText;
	
	enum State
	{
		FadeIn,
		Show,
		FadeOut
	}
	State state;
	float runTime;

	protected override void OnAwake()
	{
		base.OnAwake();
		endingBackground = transform.FindChildRecursively("Background").GetComponent<Image>();
		endingTitle = endingBackground.transform.FindChild("EndingTitle").GetComponent<Image>();
		endingText = endingBackground.transform.FindChild("EndingText").GetComponent<Image>();

		AudioClipManager.Current.Stop();
		if(MapController.Current.gameInfo.CreateCastleListOfPlayer().Count == 0)
		{
			// Lose
			ending = Ending.Bad;
			// The bad ending shows only the title; the text image is disabled.
			endingText.enabled = false;
			AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.EndingBad, true);
		}
		else
		{
			// Win
			ending = Ending.Good;
			AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.EndingGood, true);
		}
		endingTitle.sprite = titleSpriteArray[(int)ending];

		state = State.FadeIn;
		runTime = 0.0f;
		MapCamera.Current.ProcessPlayerInput(false);
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
		runTime += Time.deltaTime;
		switch(state)
		{
		case State.FadeIn:
			if(runTime >= 2.0f)
			{
				state = State.Show;
				runTime = 0.0f;
			}
			else
			{
				// The background alpha rises linearly to 0.8 over two seconds, while title and
				// text stay hidden for one second and then reach full. Example: at runTime 1.5 the
				// background is 0.6 and the text is 0.5.
				endingBackground.color = endingBackground.color.Create(runTime/2.0f*0.8f);
				float alpha;
				if(runTime < 1.0f)
				{
					alpha = 0.0f;
				}
				else
				{
					alpha = (runTime-1.0f)/1.0f;
				}
				endingTitle.color = endingTitle.color.Create(alpha);
				endingText.color = endingText.color.Create(alpha);
			}
			break;
		case State.Show:
			// The final values are pinned here because the last fade-in frame switches state
			// before reaching them.
			endingBackground.color = endingBackground.color.Create(0.8f);
			endingTitle.color = endingTitle.color.Create(1.0f);
			endingText.color = endingText.color.Create(1.0f);
			break;
		case State.FadeOut:
			if(runTime >= 2.0f)
			{
				AudioClipManager.Current.Stop();
				MapCamera.Current.ProcessPlayerInput(true);
				XSingletonMonoObject<XSceneManager>.Instance.LoadScene("SceneMainMenu");
			}
			else
			{
				// Only the title and text fade out; the background stays at 0.8 until the scene
				// changes.
				endingTitle.color = endingTitle.color.Create(1.0f - runTime/2.0f);
				endingText.color = endingText.color.Create(1.0f - runTime/2.0f);
			}
			break;
		}
	}

	public void OnScreenClicked()
	{
		if(state == State.Show)
		{
			state = State.FadeOut;
			runTime = 0.0f;
		}
	}
}
