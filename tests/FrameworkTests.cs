/*
 * Checks two framework services directly rather than through the menus. The option manager's saved
 * file is read back field by field through the persistent data manager, and the scene manager's
 * stack is checked as the engine sees it after each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	[Fact]
	public void MemoryStreamReadsBackWhatOptionManagerWrites()
	{
		GameHost.Start();
		OptionManager options = XSingletonMonoObject<OptionManager>.Instance;
		options.playerAIAnimation = false;
		options.aiAnimationSpeed = 5;
		options.sound = false;
		options.Save();

		XMemoryStream stream = XPersistentDataManager.Load("GameData.dat");
		// Values come back in the order they were written: a leading 3, player AI animation false,
		// a flag still true, speed 5, sound false, and a final false.
		Assert.Equal(3, stream.ReadInt());
		Assert.False(stream.ReadBool());
		Assert.True(stream.ReadBool());
		Assert.Equal(5, stream.ReadInt());
		Assert.False(stream.ReadBool());
		Assert.False(stream.ReadBool());

		XPersistentDataManager.Remove("GameData.dat");
		Assert.False(options.SaveFileExists());
	}

	[Fact]
	public void SceneManagerPushesScenesOnTopAndPopsTheTopOne()
	{
		GameHost.Start();
		XSceneManager sceneManager = XSingletonMonoObject<XSceneManager>.Instance;
		sceneManager.PushScene("SceneOption");
		// Scene changes take effect only on the next frame, so each push or pop is followed by
		// RunFrame before the loaded scenes are checked.
		Engine.RunFrame();
		Assert.Equal(new List<string> { "SceneMainMenu", "SceneOption" }, Engine.LoadedSceneNames());
		Assert.True(sceneManager.IsTopScene("SceneOption"));
		Assert.False(sceneManager.IsTopScene("SceneMainMenu"));

		sceneManager.PopScene();
		Engine.RunFrame();
		Assert.Equal(new List<string> { "SceneMainMenu" }, Engine.LoadedSceneNames());
		Assert.Null(Engine.FindActive("SceneOptionManager"));

		// Popping when only the main menu remains leaves the main menu loaded.
		sceneManager.PopScene();
		Engine.RunFrame();
		Assert.Equal(new List<string> { "SceneMainMenu" }, Engine.LoadedSceneNames());
	}
}
