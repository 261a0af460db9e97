using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkClassTests
{
	/// <summary>
	/// Canvas controllers put their objects under this object, which is why screen lines read
	/// "Canvas/New Game Object".
	/// </summary>
	static GameObject MakeCanvas()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		return canvas;
	}

	[Fact]
	public void FileDownloaderReadsALocalFileAndFailsOnAnAddressItCannotReach()
	{
		GameHost.Start();
		XMemoryStream written = new XMemoryStream();
		written.Write(42);
		string path = GameHost.SavedFile("download.dat");
		// The file holds a single int, 42, so a full read is 4 bytes.
		XFileManager.Write(path, written);

		List<XFileDownloader> finished = new List<XFileDownloader>();
		XFileDownloader local = new GameObject().AddComponent<XFileDownloader>();
		XFileDownloader remote = new GameObject().AddComponent<XFileDownloader>();
		local.url = "file://" + path;
		remote.url = "http://weltara.com/none.dat";
		foreach (XFileDownloader downloader in new[] { local, remote })
		{
			downloader.downloadFinishCallback = finished.Add;
			downloader.StartDownload();
		}
		// One frame finishes both downloads, and the callbacks arrive in the order the downloads
		// were started.
		Engine.RunFrame();

		Assert.Equal(new[] { local, remote }, finished);
		Assert.Equal(XFileDownloader.State.Finished, local.state);
		Assert.Equal(4, local.BytesDownloaded());
		Assert.Equal(42, local.DataAsMemoryStream().ReadInt());
		Assert.Equal(XFileDownloader.State.Failed, remote.state);
		Assert.Contains("http://weltara.com/none.dat", remote.ErrorMessage());
	}

	[Fact]
	public void StreamingAssetsWriterWritesAnIndexThatReadsBack()
	{
		string folder = Path.Combine(Path.GetTempPath(), "theking-writer");
		string current = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(folder);
		// The writer works from relative Assets paths, so the process-wide current directory is
		// switched to a temporary folder and restored in finally even if writing throws.
		Directory.SetCurrentDirectory(folder);
		try
		{
			XStreamingAssetsWriter writer = new XStreamingAssetsWriter();
			writer.Add("Assets/StreamingAssets/theking_army_data.a3d");
			writer.Add("Assets/StreamingAssets/scenario/theking_city.a3d");
			writer.SaveInfoToFile();
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
		}
		XMemoryStream stream = new XMemoryStream();
		stream.Write(File.ReadAllBytes(Path.Combine(folder, "Assets/StreamingAssets/XStreamingAssetsInfo.dat")));
		stream.Position = 0;
		Assert.Equal(1, stream.ReadInt());
		// The second int equals the two files added. The records that follow drop the
		// Assets/StreamingAssets/ prefix but keep subfolders.
		Assert.Equal(2, stream.ReadInt());
		XStreamingAssetsInfo info = new XStreamingAssetsInfo();
		info.ReadFrom(stream);
		Assert.Equal("theking_army_data.a3d", info.relativePath);
		info.ReadFrom(stream);
		Assert.Equal("theking_city.a3d", info.fileName);
		Assert.Equal("scenario/theking_city.a3d", info.relativePath);
	}

	[Fact]
	public void CanvasControllersDrawOnTheCanvasThatCanvasManagerFinds()
	{
		GameHost.Start();
		GameObject canvas = MakeCanvas();
		Assert.Same(canvas.GetComponent<Canvas>(), XCanvasManager.Instance.GetCanvas());
		// The canvas size equals the 960 by 640 screen.
		Assert.Equal(new Vector2(960f, 640f), XCanvasManager.Instance.CanvasSize("Canvas"));

		XCanvasTextController text = XCanvasTextController.Create();
		text.SetText("Turn 3");
		text.SetRect(new Vector2(100f, 50f), new Vector2(80f, 20f));
		text.AddOutline(Color.red);
		Assert.Contains("Canvas/New Game Object: Turn 3", Engine.ScreenText());
		Assert.Equal(new Vector2(100f, 50f), (Vector2)text.text.rectTransform.position);
		Assert.Equal(Color.red, text.GetComponent<Outline>().effectColor);

		XCanvasImageController image = XCanvasImageController.Create();
		Button button = image.gameObject.AddComponent<Button>();
		image.SetColor(1f, 0f, 0f, 1f);
		// SetOpacity changes only the alpha: red at alpha 1 becomes red at alpha 0.25.
		image.SetOpacity(0.25f);
		// SetRectScreen centres the image on the screen at (480, 320) and sizes it to the whole
		// 960 by 640.
		image.SetRectScreen();
		image.FlipHorizontal();
		// InteractUserInput(false) turns off the Button, and BlockUserInput(false) turns off
		// raycastTarget.
		image.InteractUserInput(false);
		image.BlockUserInput(false);
		Assert.Equal(new Color(1f, 0f, 0f, 0.25f), image.image.color);
		Assert.Equal(new Vector2(480f, 320f), (Vector2)image.image.rectTransform.position);
		Assert.Equal(new Vector2(960f, 640f), image.image.rectTransform.sizeDelta);
		Assert.Equal(-1f, image.transform.localScale.x);
		Assert.False(button.interactable);
		Assert.False(image.image.raycastTarget);

		XCanvasPainterController painter = XCanvasPainterController.Create();
		painter.SetColor(Color.blue);
		painter.SetOpacity(0.5f);
		Assert.Equal(new Color(0f, 0f, 1f, 0.5f), painter.image.color);
		image.Release();
		painter.Release();
		// Release only queues the destroy, so a frame must run before the components compare equal
		// to null; only the text object is then left under the canvas.
		Engine.RunFrame();
		Assert.True(image == null && painter == null);
		Assert.Single(canvas.transform.GetChildren());
	}

	[Fact]
	public void FpsRendererShowsTheFramesOfTheLastSecond()
	{
		GameHost.Start();
		MakeCanvas();
		XFPSRenderer renderer = XFPSRenderer.Generate(new Vector2(0f, 640f));
		// Before any frame has run, the renderer shows 0.
		Assert.Contains("Canvas/New Game Object: Fps : 0", Engine.ScreenText());
		// At 1/30 second per frame, 1.1 seconds run about 33 frames, of which about 30 fall in the
		// last second, hence the 29.5 to 30.5 range.
		Engine.RunSeconds(1.1f);
		Assert.InRange(renderer.fps, 29.5f, 30.5f);
		Assert.Contains("Canvas/New Game Object: Fps : " + renderer.fps, Engine.ScreenText());
	}

	[Fact]
	public void DeviceInfoGivesTheScreenInScreenAndWorldCoordinatesOfTheMainCamera()
	{
		GameHost.Start();
		GameObject cameraObject = new GameObject("Main Camera");
		// MainCamera finds the camera by this tag.
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		Assert.Same(camera, XCameraHelper.MainCamera());

		XRect2D screen = XDeviceInfo.ScreenRectScreenCoordinate();
		Assert.Equal(Vector2.zero, screen.leftBottom);
		Assert.Equal(new Vector2(960f, 640f), screen.size);
		XRect2D world = XDeviceInfo.ScreenRectWorldCoordinate();
		// The world rectangle is 15 by 10 with its left-bottom corner at minus half of each, so it
		// is centred on the origin.
		Assert.Equal(new Vector2(-7.5f, -5f), world.leftBottom);
		Assert.Equal(new Vector2(15f, 10f), world.size);

		XDeviceInfo.Initialize();
		// Initialize takes the id from SystemInfo.deviceUniqueIdentifier.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, XDeviceInfo.GetDeviceID());
	}

	[Fact]
	public void SystemInfoPausesTimeAndSetsTheScreenSleep()
	{
		GameHost.Start();
		XSystemInfo.PauseOn();
		// While paused, deltaTime is 0; unpausing restores one 1/30-second frame.
		Assert.Equal(0f, Time.deltaTime);
		XSystemInfo.PauseOff();
		Assert.Equal(1f / 30f, Time.deltaTime, 5);

		XSystemInfo.ScreenSleepTime(false, 60);
		Assert.Equal(60, Screen.sleepTimeout);
		// true means never sleep and overrides the 60 seconds; false keeps the given value.
		XSystemInfo.ScreenSleepTime(true, 60);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The project name is the folder above Application.dataPath.
		Assert.Equal(Directory.GetParent(Application.dataPath).Name, XSystemInfo.ProjectName());
	}

	[Fact]
	public void IOSReceiverKeepsTheDeviceIdThatTheNativeSideSendsAcrossScenes()
	{
		GameHost.Start();
		iOSReceiver receiver = iOSReceiver.Instance;
		receiver.GetUniqueID();
		receiver.SetDeviceID("A1B2-C3D4");
		UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
		// The scene load runs inside this frame, and the receiver and its id must still be there
		// afterwards.
		Engine.RunFrame();

		Assert.Same(receiver, iOSReceiver.Instance);
		Assert.Equal("A1B2-C3D4", iOSReceiver.Instance.deviceID);
	}

	[Fact]
	public void ShaderTextureColorBlenderSetsTheBlendingColorAndOpacityOfItsMaterial()
	{
		GameHost.Start();
		Image image = new GameObject("Flag").AddComponent<Image>();
		Image other = new GameObject("Flag").AddComponent<Image>();
		XShaderTextureColorBlender.SetMaterial(image);
		// Each image gets its own material, so the colour set on one leaves the other at the
		// defaults (1, 1, 1, 0) with opacity 1.
		XShaderTextureColorBlender.SetMaterial(other);
		Assert.Equal("XLibrary/XShaderTextureColorBlending", image.material.shader.name);
		Assert.Equal(1f, XShaderTextureColorBlender.GetOpacity(image.material));

		XShaderTextureColorBlender.SetBlendingColor(image, 1f, 0f, 0f, 0.5f);
		XShaderTextureColorBlender.SetOpacity(image, 0.25f);
		Assert.Equal(new Color(1f, 0f, 0f, 0.5f), XShaderTextureColorBlender.GetBlendingColor(image));
		// The material stores the blending colour with RGB multiplied by its alpha: (1, 0, 0)
		// times 0.5 gives (0.5, 0, 0). The colour's alpha holds 0.25, _OpacityForTexture holds
		// 0.5, and GetOpacity returns 0.25.
		Assert.Equal(new Color(0.5f, 0f, 0f, 0.25f), image.material.GetColor("_PremultipliedBlendingColor"));
		Assert.Equal(0.5f, image.material.GetFloat("_OpacityForTexture"));
		Assert.Equal(0.25f, XShaderTextureColorBlender.GetOpacity(image.material));
		Assert.Equal(new Color(1f, 1f, 1f, 0f), XShaderTextureColorBlender.GetBlendingColor(other));
		Assert.Equal(1f, XShaderTextureColorBlender.GetOpacity(other.material));

		SpriteRenderer renderer = new GameObject("Castle").AddComponent<SpriteRenderer>();
		XShaderTextureColorBlender.SetMaterial(renderer);
		// The SpriteRenderer overloads take a whole Color, and the opacity stays at 1.
		XShaderTextureColorBlender.SetBlendingColor(renderer, Color.blue);
		Assert.Equal(Color.blue, XShaderTextureColorBlender.GetBlendingColor(renderer));
		Assert.Equal(1f, XShaderTextureColorBlender.GetOpacity(renderer));
	}

	[Fact]
	public void SpriteAndBoundsHelpersMeasureInPixelsAndWorldUnits()
	{
		GameHost.Start();
		Sprite sprite = new Sprite("castle");
		Assert.Equal(new Vector2(100f, 100f), XSpriteHelper.SpriteSizePixel(sprite));
		Assert.Equal(new Vector2(100f, 100f), sprite.SizePixel());
		XRect2D bounds = XSpriteHelper.SpriteBounds(sprite);
		// The 100-pixel sprite spans 1 world unit centred on the origin, so its left-bottom corner
		// is (-0.5, -0.5).
		Assert.Equal(new Vector2(-0.5f, -0.5f), bounds.leftBottom);
		Assert.Equal(new Vector2(1f, 1f), bounds.size);

		GameObject holder = XSpriteHelper.GenerateGameObjectWithSpriteRenderer(sprite);
		holder.transform.localScale = new Vector3(2f, 3f, 1f);
		Assert.Same(sprite, holder.GetComponent<SpriteRenderer>().sprite);
		// Size scales the 1 by 1 world size by the transform's scale, giving (2, 3).
		Assert.Equal(new Vector2(2f, 3f), sprite.Size(holder.transform));

		Sprite part = XSpriteHelper.SubSprite(sprite, 0f, 0f, 50f, 20f);
		Assert.Same(sprite.texture, part.texture);
		// The sub-sprite shares its parent's texture and covers only the 50 by 20 pixel region
		// asked for.
		Assert.Equal(new Vector2(50f, 20f), part.SizePixel());

		Rect rect = new Bounds(new Vector3(1f, 2f, 0f), new Vector3(4f, 6f, 0f)).ToRect();
		// A centre of (1, 2) and a size of (4, 6) put the left-bottom corner at (1 - 2, 2 - 3) =
		// (-1, -1).
		Assert.Equal(new Rect(-1f, -1f, 4f, 6f), rect);
	}

	[Fact]
	public void AnimatorExtensionGivesThePlayingClipAndFindsClips()
	{
		GameHost.Start();
		Animator animator = new GameObject("Hero").AddComponent<Animator>();
		AnimationClip walk = new AnimationClip("walk", 2f);
		animator.runtimeAnimatorController = new RuntimeAnimatorController("hero", walk, new AnimationClip("attack", 1f));
		Engine.RunSeconds(1f);

		Assert.Equal(2f, animator.CurrentAnimationLength());
		// One second into the 2-second walk clip, the playback time reads 0.5, the fraction of the
		// clip played.
		Assert.Equal(0.5f, animator.CurrentPlaybackTime(), 3);
		Assert.Same(walk, animator.GetClip(0));
		Assert.Equal("attack", animator.GetClip("attack").name);
		Assert.True(animator.GetClip("fly") is null);
	}

	[Fact]
	public void SimpleAnimationControllerShowsEachSpriteInTurnAndHidesWhenDone()
	{
		GameHost.Start();
		GameObject flag = new GameObject("Flag");
		flag.SetActive(false);
		// The object is inactive, so the component is not woken until SetActive(true). The Image
		// found after that starts disabled because disableImageComponentWhenIdle is set.
		XSimpleAnimationController animation = flag.AddComponent<XSimpleAnimationController>();
		animation.disableImageComponentWhenIdle = true;
		flag.SetActive(true);
		Image image = flag.GetComponent<Image>();
		Assert.False(image.enabled);

		Sprite[] sprites = { new Sprite("wave0"), new Sprite("wave1"), new Sprite("wave2") };
		// Three sprites over 1.5 seconds give 0.5 seconds each: the first shows at once, and the
		// second shows at 0.7 seconds.
		animation.Play(sprites, 1.5f, false);
		Assert.Same(sprites[0], image.sprite);
		Assert.True(image.enabled);
		Engine.RunSeconds(0.7f);
		Assert.Same(sprites[1], image.sprite);
		// At 1.7 seconds the animation has passed its 1.5-second end without looping, so it stops
		// and disables the Image.
		Engine.RunSeconds(1f);
		Assert.False(animation.active);
		Assert.False(image.enabled);
	}

	[Fact]
	public void AnObjectMadeWhileUpdatesAndTouchesArePausedStaysPaused()
	{
		GameHost.Start();
		// Both switches are turned off before the object exists, and the new object must take them
		// on.
		XMonoObjectManager.Instance.UpdateValid(false);
		XMonoObjectManager.Instance.TouchValid(false);
		XMonoObject made = new GameObject().AddComponent<XMonoObject>();
		Assert.False(made.UpdateValid());
		Assert.False(made.TouchValid());
	}

	[Fact]
	public void SoundSourcesAreHandedOutOnceAndAPausedSoundKeepsItsSource()
	{
		GameHost.Start();
		XSoundManager sounds = XSingletonMonoObject<XSoundManager>.Instance;
		sounds.Stop();
		for (int identifier = 100; identifier < 136; identifier++)
		{
			// Clip 131 lasts 0.1 seconds, so it ends during the half-second run below; the others
			// last 60 seconds.
			sounds.RegisterAudioClip(identifier, new AudioClip("Clip" + identifier, identifier == 131 ? 0.1f : 60f));
		}
		// all 32 sources: one sound ends, then is stopped
		for (int identifier = 100; identifier < 131; identifier++)
		{
			sounds.Play(identifier, true);
		}
		XSoundController ended = sounds.Play(131, false);
		Engine.RunSeconds(0.5f);
		ended.Stop();
		sounds.Play(132, true);
		// Clip 132 reuses the source freed by 131, so 133 finds every source busy and takes the
		// oldest.
		sounds.Play(133, true);
		Assert.True(sounds.Playing(132));
		// no source free: the oldest one is taken, once
		sounds.Play(134, true);
		// The source that 133 took is not taken again by 134.
		Assert.True(sounds.Playing(133));

		XSoundController paused = sounds.Play(135, true);
		paused.Pause();
		Engine.RunFrame();
		Assert.True(paused.Paused());
		// A paused sound still counts as playing and keeps its source after a frame.
		Assert.True(sounds.Playing(135));

		// the oldest source is paused when it is taken: it is stopped first, so it is listed once
		sounds.Stop();
		XSoundController oldest = sounds.Play(100, true);
		oldest.Pause();
		for (int identifier = 101; identifier < 132; identifier++)
		{
			sounds.Play(identifier, true);
		}
		// Sounds 101 to 131 fill the remaining sources, so 132 takes paused sound 100's source and
		// gets back that same controller.
		Assert.Same(oldest, sounds.Play(132, true));
		oldest.Stop();
		// Stopping the old controller now stops sound 132.
		Assert.False(sounds.Playing(132));
	}

	[Fact]
	public void PopupsShowTheirMessageForTheGivenTime()
	{
		GameHost.Start();
		MapMaskManager mask = new GameObject("MapMaskManager").AddComponent<MapMaskManager>();
		new GameObject("WarningPopupController").AddComponent<WarningPopupController>();
		new GameObject("NormalPopupController").AddComponent<NormalPopupController>();
		// The popup managers register themselves as Current, and no popup text is shown before one
		// is opened.
		Assert.Same(mask, MapMaskManager.Current);
		Assert.DoesNotContain("PopupController", Engine.ScreenText());

		WarningPopupController.Current.Open("Not enough gold!", 1f);
		NormalPopupController.Current.Open("Game saved.", 3f);
		string screen = Engine.ScreenText();
		Assert.Contains("WarningPopupController/Text: Not enough gold!", screen);
		Assert.Contains("NormalPopupController/Text: Game saved.", screen);
		// After 2 seconds the 1-second warning has closed, while the 3-second message is still
		// shown.
		Engine.RunSeconds(2f);
		screen = Engine.ScreenText();
		Assert.DoesNotContain("Not enough gold!", screen);
		Assert.Contains("NormalPopupController/Text: Game saved.", screen);
	}
}
