// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game and the example call. Engine.Step runs one frame for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double clock;
		internal static int frame;

		/// <summary>Start once, then Update of live behaviours, then coroutines, tweens and audio.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			clock += deltaTime;
			frame++;
			List<MonoBehaviour> live = components.OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live)
				Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (coroutines.Contains(c))
					c.Step();
			DG.Tweening.Tween.StepAll(deltaTime);
			foreach (AudioSource s in components.OfType<AudioSource>())
				s.Advance(deltaTime);
		}

		/// <summary>Empties the scene for a new one.</summary>
		public static void Reset()
		{
			components.Clear();
			coroutines.Clear();
			DG.Tweening.Tween.all.Clear();
			clock = 0;
			SceneManagement.SceneManager.requested = null;
		}

		internal static void Call(object target, string method)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
		}
	}

	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)original.Clone();
		}

		internal virtual Object Clone()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = Add(new Transform());
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Add(new T());
		}

		private T Add<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			// Awake runs at once here even on an inactive object, unlike Unity, which waits until
			// the object is first active.
			Engine.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only this object's own components are copied, not its children, unlike Unity's
		/// Instantiate, which copies the whole hierarchy.
		/// </summary>
		internal override Object Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)");
			copy.active = active;
			foreach (Component c in components.Where(c => c != transform))
			{
				Component clone = (Component)c.Clone();
				if (clone is MonoBehaviour b)
					b.started = false;
				copy.Add(clone);
			}
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// The world position here is the sum of the parents' positions, ignoring their
			// rotation and scale, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// <summary>Reparenting keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.coroutines.RemoveAll(c => c.routine == routine);
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		private int resumeFrame;
		private double resumeAt;

		/// <summary>A null yield waits one frame; WaitForSeconds waits game time.</summary>
		internal void Step()
		{
			if (Engine.frame < resumeFrame || Engine.clock < resumeAt)
				return;
			if (!routine.MoveNext())
			{
				Engine.coroutines.Remove(this);
				return;
			}
			resumeFrame = Engine.frame + 1;
			resumeAt = Engine.clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		/// <summary>Resources/&lt;path&gt;.json as TextAsset or .ogg as AudioClip beside the program.</summary>
		public static T Load<T>(string path) where T : Object
		{
			bool audio = typeof(T) == typeof(AudioClip);
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path) + (audio ? ".ogg" : ".json");
			if (!File.Exists(file))
				return null;
			return (T)(audio ? AudioClip.Read(file) : (Object)new TextAsset { text = File.ReadAllText(file) });
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public int frequency;
		public int samples;

		internal static AudioClip Read(string file)
		{
			using (NVorbis.VorbisReader reader = new NVorbis.VorbisReader(file))
				return new AudioClip { name = Path.GetFileNameWithoutExtension(file), frequency = reader.SampleRate, samples = (int)reader.TotalSamples };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }
		private double position;

		public int timeSamples
		{
			get => (int)position;
			set => position = value;
		}

		public float time
		{
			get => (float)(position / clip.frequency);
			set => position = value * (double)clip.frequency;
		}

		public void Play()
		{
			isPlaying = true;
		}

		public void PlayScheduled(double dspTime)
		{
			// dspTime is ignored and playback starts at once, unlike Unity, which waits until that
			// audio time.
			Play();
		}

		internal void Advance(float deltaTime)
		{
			if (!isPlaying || clip == null)
				return;
			position += deltaTime * clip.frequency * pitch;
			if (position >= clip.samples)
			{
				position = 0;
				isPlaying = false;
			}
		}
	}

	public static class AudioSettings
	{
		/// <summary>
		/// Gives the engine's game clock, unlike Unity, where this is the audio system's own clock.
		/// </summary>
		public static double dspTime => Engine.clock;
	}

	/// <summary>Reads a local file URL at once.</summary>
	public class WWW : IDisposable
	{
		private readonly AudioClip clip;

		public WWW(string url)
		{
			clip = AudioClip.Read(url.Substring("file:///".Length));
		}

		public bool isDone => clip != null;

		public AudioClip GetAudioClipCompressed()
		{
			return clip;
		}

		public void Dispose()
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main;
		public float orthographicSize;

		public Camera()
		{
			main = this;
		}
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	}

	public static class Application
	{
		/// <summary>The folder GAME_DATA_PATH names, else one under the user's home.</summary>
		public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-screen");
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The last scene asked for; no scene files exist, so the host reads it.</summary>
		public static string requested;

		public static void LoadSceneAsync(string sceneName)
		{
			requested = sceneName;
		}
	}
}
