// Stand-in for Unity: what the game draws, plays and animates, kept as data. Renderers know whether the main
// orthographic camera sees them; the Animator keeps triggers and bools, enters the states and fires the animation
// events that the host declares; sound, particles, lights and materials keep what they are told.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
	/// <summary>
	/// The Engine drives this code through UpdateVisibility and through Engine.animationEvents,
	/// which the Animator fills with timed method calls. Most other classes only store what the
	/// game sets, and internal lists such as played and GUI.labels let the host read it back.
	/// </summary>
	public class Renderer : Component
	{
		[NonSerialized] Material ownMaterial;
		[NonSerialized] bool lastVisible;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }

		internal virtual Vector2 Size() { return new Vector2(1, 1); }

		// seen while enabled, active and inside the view of the main camera
		public bool isVisible { get { return VisibleFrom(Camera.Main()); } }

		/// <summary>
		/// Only the main camera counts here, treated as orthographic and unrotated; in Unity a
		/// renderer is visible when any camera, the scene view included, sees it.
		/// </summary>
		bool VisibleFrom(Camera camera)
		{
			if (camera == null || !enabled || !gameObject.activeInHierarchy) return false;
			Vector3 s = transform.lossyScale, p = transform.position, c = camera.transform.position;
			Vector2 size = Size();
			float halfW = Math.Abs(size.x * s.x) / 2, halfH = Math.Abs(size.y * s.y) / 2;
			float viewH = camera.orthographicSize, viewW = viewH * Screen.width / Screen.height;
			return Math.Abs(p.x - c.x) <= halfW + viewW && Math.Abs(p.y - c.y) <= halfH + viewH;
		}

		// once a frame: the renderers that left the view are told so
		internal static void UpdateVisibility()
		{
			Camera camera = Camera.Main();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null || r.destroyed) continue;
					bool visible = r.VisibleFrom(camera);
					// Only OnBecameInvisible is sent; Unity also sends OnBecameVisible when a
					// renderer comes into view.
					if (r.lastVisible && !visible && go.activeInHierarchy) Engine.SendMessage(go, "OnBecameInvisible");
					r.lastVisible = visible;
				}
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }

		/// <summary>
		/// Assumes 100 pixels per unit and a centred pivot, since Sprite.Create drops the pivot;
		/// Unity uses the sprite's own pixels per unit and pivot.
		/// </summary>
		internal override Vector2 Size() { return sprite == null ? new Vector2(1, 1) : new Vector2(sprite.rect.width / 100f, sprite.rect.height / 100f); }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float time { get; set; } = 5f;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		internal Texture2D texture;
		internal Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color { get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; } set { colors["_Color"] = value; } }
		public void SetColor(string name, Color color) { colors[name] = color; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		internal static Camera Main()
		{
			Camera first = null;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				Camera c = go.GetComponent<Camera>();
				if (c == null || !c.enabled) continue;
				if (go.tag == "MainCamera") return c;
				if (first == null) first = c;
			}
			// Falls back to the first enabled camera; Unity's Camera.main is null when no enabled
			// camera is tagged MainCamera.
			return first;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Canvas : Behaviour { }

	public class ParticleSystem : Component
	{
		internal bool playing;
		internal float simulatedTime;

		public float emissionRate { get; set; } = 10f;
		public void Play(bool withChildren) { playing = true; simulatedTime = 0; }
		public void Stop() { playing = false; }
		public void Simulate(float t, bool withChildren, bool restart) { simulatedTime = restart ? t : simulatedTime + t; }
	}

	public class AudioClip : Object { }

	// keeps what it is told to play; the clips it played one-shot are listed in `played`
	public class AudioSource : Behaviour
	{
		bool playing;
		[NonSerialized] internal List<string> played = new List<string>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float panStereo { get; set; }
		/// <summary>
		/// Stays true until Stop, since no clip ever ends here; in Unity it turns false when a
		/// non-looping clip finishes.
		/// </summary>
		public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null && enabled) played.Add(clip.name); }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : DirectorPlayer
	{
		// what the host declares the animation clips do
		internal class StateDeclaration { public string trigger; public string state; public float length; }
		internal class EventDeclaration { public string trigger; public float time; public string method; }

		List<StateDeclaration> states = new List<StateDeclaration>();
		List<EventDeclaration> events = new List<EventDeclaration>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] string currentState = "";
		[NonSerialized] float stateEnd;

		public float speed { get; set; } = 1f;

		/// <summary>Declares that a trigger (or Play of that name) enters a state for a length of seconds.</summary>
		public void DeclareState(string trigger, string state, float length)
		{
			states.Add(new StateDeclaration { trigger = trigger, state = state, length = length });
		}

		/// <summary>Declares an animation event: a method called by name on this object a time after the trigger.</summary>
		public void DeclareEvent(string trigger, float time, string method)
		{
			events.Add(new EventDeclaration { trigger = trigger, time = time, method = method });
		}

		float Now { get { return updateMode == DirectorUpdateMode.UnscaledGameTime ? Time.realtimeSinceStartup : Time.time; } }

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Enter(name);
		}

		public void SetBool(string name, bool value) { bools[name] = value; }

		public void Play(string stateName) { Enter(stateName); }

		void Enter(string trigger)
		{
			float rate = speed == 0 ? 0 : 1f / speed;
			foreach (StateDeclaration s in states)
				if (s.trigger == trigger) { currentState = s.state; stateEnd = Now + s.length * rate; }
			foreach (EventDeclaration e in events)
				if (e.trigger == trigger)
					Engine.animationEvents.Add(new Engine.PendingCall { target = this, method = e.method, time = Now + e.time * rate, unscaled = updateMode == DirectorUpdateMode.UnscaledGameTime });
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = Now < stateEnd ? currentState : "" };
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		internal float clipLength = 1f;
		public float length { get { return clipLength; } }
		public float normalizedTime { get; set; }
		public WrapMode wrapMode { get; set; } = WrapMode.Once;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		internal string playing;
		internal float sampledTime;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// An unknown name makes a new state of length 1; Unity's indexer returns null for
				// a clip it lacks.
				if (!clips.TryGetValue(name, out state)) clips[name] = state = new AnimationState();
				return state;
			}
		}

		public bool Play(string animation) { playing = animation; this[animation].normalizedTime = 0; return true; }

		public void Sample() { if (playing != null) sampledTime = this[playing].normalizedTime * this[playing].length; }
	}

	public enum TextAnchor { UpperLeft = 0 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUI
	{
		// the labels drawn in this frame's OnGUI
		internal static List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	// WWW reads file:// addresses (an image's size from its PNG header); any other address answers an error
	public class WWW
	{
		/// <summary>
		/// Finished as soon as it is constructed; Unity's WWW loads in the background.
		/// </summary>
		internal bool isDone = true;
		string failure;
		Texture2D image;

		public WWW(string url)
		{
			try
			{
				if (!url.StartsWith("file://")) throw new IOException("Cannot connect to destination host");
				byte[] data = File.ReadAllBytes(new Uri(url).LocalPath);
				if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') throw new IOException("Unsupported image");
				image = new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) { name = Path.GetFileName(url) };
			}
			catch (Exception e) { failure = e.Message; }
		}

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		public string error { get { return failure; } }
		public Texture2D texture { get { return image; } }
	}
}

namespace UnityEngine.Experimental.Director
{
	public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

	public class DirectorPlayer : Behaviour
	{
		internal DirectorUpdateMode updateMode = DirectorUpdateMode.GameTime;

		public void SetTimeUpdateMode(DirectorUpdateMode mode) { updateMode = mode; }
	}
}
