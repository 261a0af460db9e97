using UnityEngine;

public class XScene<T> : XMonoObject where T : XScene<T>
{
	public static T ActiveScene { get; private set; }

	protected override void OnAwake()
	{
		base.OnAwake();
		ActiveScene = (T)this;
		HandleBackButton = true;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// only the scene on top of the pushed ones answers the back button
		HandleBackButton = XSingletonMonoObject<XSceneManager>.Instance.IsTopScene(gameObject.scene.name);
	}

	protected override void OnRelease()
	{
		base.OnRelease();
		if (ActiveScene == this)
		{
			ActiveScene = null;
		}
	}
}
