// Stand-in for Unity 4's engine, written from what Cognate's scripts call: renderers, text, animators, particles,
// audio, colliders, the camera and the assets they use. Nothing is drawn or heard: each keeps what it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Renderer : Component
	{
		Material instanceMaterial;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>The renderer's own material, made on first use as in Unity.</summary>
		public Material material
		{
			get { return instanceMaterial ?? (instanceMaterial = new Material()); }
			set { instanceMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1;
		public Font font;
	}

	/// <summary>Plays no clips (so fires no animation events): it keeps its parameters and the state last played.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string PlayedState { get; private set; }
		public float PlayedTime { get; private set; }
		public IDictionary<string, object> Parameters { get { return parameters; } }

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			PlayedState = stateName;
			PlayedTime = normalizedTime;
		}
	}

	/// <summary>Emits nothing and renders nothing: it holds the particles set on it.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity, axisOfRotation;
			public Color color;
			public float size, lifetime;
		}

		Particle[] held = new Particle[0];
		public float emissionRate = 10;
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Stop() { isPlaying = false; isPaused = false; }

		public int GetParticles(Particle[] particles)
		{
			int count = System.Math.Min(particles.Length, held.Length);
			System.Array.Copy(held, particles, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			held = new Particle[size];
			System.Array.Copy(particles, held, size);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip LastPlayed { get; private set; }
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { LastPlayed = clip; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }

	/// <summary>Orthographic, over a 960x544 screen (the PS Vita's) at 100 pixels a unit, centred on the camera.</summary>
	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 100;
		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z);
		}
	}
}
