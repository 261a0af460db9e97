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
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }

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
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera camera && camera.enabled)
							{
								if (go.tag == "MainCamera") return camera;
								if (first is null) first = camera;
							}
				return first;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
	}
}
