// Stand-in for Unity's built-in components that draw or play nothing here: Renderer, SpriteRenderer,
// Animator (its first clip runs on simulated time), AudioSource (a clip "plays" for its length on
// simulated time, or until stopped when it loops), Camera (an orthographic camera over the 960 x 640
// screen) and Canvas (the whole screen).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
	}

	public sealed class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		double startTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; startTime = Engine.time; }
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (controller is null || controller.animationClips.Length == 0) return info;
			info.length = controller.animationClips[0].length;
			if (info.length > 0f) info.normalizedTime = (float)((Engine.time - startTime) / info.length);
			return info;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing, paused;
		double startTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public bool isPlaying
		{
			get { return playing && !paused && !(clip is null) && (loop || Engine.realtime - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startTime = Engine.realtime;
		}

		public void Stop() { playing = paused = false; }

		public void Pause()
		{
			if (!isPlaying) return;
			paused = true;
		}
	}

	public sealed class Camera : Behaviour
	{
		const float OrthographicSize = 5f;

		float UnitsPerPixel { get { return 2f * OrthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
	}
}
