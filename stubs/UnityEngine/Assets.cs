// Stand-in for Unity's art and sound assets: Sprite, Texture2D, Material, Shader, Font, AudioClip,
// AnimationClip and RuntimeAnimatorController are blank placeholders that carry a name (and the sizes
// and values the scripts read), since no art or sound is loaded.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Texture2D : Object
	{
		internal Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		readonly Rect rect;
		readonly Vector2 pivot;

		/// <summary>
		/// Unity's Sprite has no public constructor; this one gives a 100-pixel square with a
		/// centered pivot.
		/// </summary>
		public Sprite(string name) : this(new Texture2D(), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f))
		{
			this.name = name;
			texture.name = name;
		}

		Sprite(Texture2D texture, Rect rect, Vector2 pivot)
		{
			this.texture = texture;
			this.rect = rect;
			this.pivot = pivot;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture, rect, pivot) { name = texture.name }; }

		public Texture2D texture { get; }
		/// <summary>
		/// Fixed at 100 here; Unity takes it from import settings or from Sprite.Create, with 100
		/// as the default.
		/// </summary>
		public float pixelsPerUnit { get { return 100f; } }

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
			}
		}
	}

	public sealed class Shader : Object
	{
		Shader() { }

		/// <summary>
		/// Gives a new shader for any name, whereas Unity's Shader.Find returns null for a name it
		/// doesn't know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader is null ? "" : shader.name;
		}

		public Shader shader { get; }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0f; }
	}

	public sealed class Font : Object
	{
		Font() { }
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public sealed class AnimationClip : Object
	{
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public sealed class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController(string name, params AnimationClip[] animationClips)
		{
			this.name = name;
			this.animationClips = animationClips;
		}

		public AnimationClip[] animationClips { get; }
	}
}
