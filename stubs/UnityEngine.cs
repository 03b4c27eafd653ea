// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): only the members that
// the game's scripts and the host call, run frame by frame in plain .NET. It draws and plays
// nothing. Members marked "not Unity's" are for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Clones are made with MemberwiseClone, so reference-type fields such as lists and arrays
		/// stay shared with the original, unlike Unity, which copies serialized values into the
		/// clone. Awake also waits for the next Frame here, while Unity calls it during
		/// Instantiate.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.components.Clear();
			foreach (Component c in original.components)
			{
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			clone.transform = clone.GetComponent<Transform>();
			return clone;
		}

		/// <summary>
		/// Only GameObjects are queued with a target. A component passed here is queued as null and
		/// nothing is removed, unlike Unity, which destroys the component itself.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add((obj as GameObject, Engine.time + t));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			// The value a routine yields is never read. Each yield waits exactly one frame, unlike
			// Unity, where yielding WaitForSeconds or another coroutine waits for that instead.
			if (routine.MoveNext())
				Engine.routines.Add((this, routine));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
	}

	/// <summary>The frame loop, scenes and prefabs: not Unity's.</summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<string> log = new List<string>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<(GameObject target, float due)> doomed = new List<(GameObject, float)>();
		internal static string activeScene = "", nextScene;
		internal static float time, fixedTime;
		static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			objects.Clear(); prefabs.Clear(); routines.Clear(); doomed.Clear(); touching.Clear(); log.Clear();
			time = fixedTime = 0;
			Time.timeScale = 1;
			Input.touching = false;
			Application.systemLanguage = SystemLanguage.English;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
			Purchasing.UnityPurchasing.pays = false;
		}

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			objects.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static void Log(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Mathf.Round(seconds * 60); i++)
				Frame();
		}

		/// <summary>The components of every active scene object.</summary>
		internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();

		static bool Live(Component c) => c.gameObject.activeSelf && !c.gameObject.destroyed;

		static void Send(Component c, string message, object arg = null)
		{
			if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
				messages[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && Live(c))
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}

		static void SendAll(List<Component> all, string message)
		{
			foreach (Component c in all)
				if (c is MonoBehaviour b && b.enabled)
					Send(c, message);
		}

		public static void Frame()
		{
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			time += Time.deltaTime;
			List<Component> all = Active<Component>().ToList();
			foreach (Component c in all.Where(c => !c.awoken))
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			// Start goes to each live component whether or not it is enabled, unlike Unity, which
			// holds Start back until a disabled script is enabled.
			foreach (Component c in all.Where(c => !c.started))
			{
				c.started = true;
				Send(c, "Start");
			}
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
				Step(all);
			SendAll(all, "Update");
			foreach (var r in routines.ToList())
				if (r.owner.gameObject.destroyed || (Live(r.owner) && !r.routine.MoveNext()))
					routines.Remove(r);
			foreach (var d in doomed.Where(d => d.due <= time).ToList())
			{
				doomed.Remove(d);
				if (d.target != null)
					d.target.destroyed = true;
				objects.Remove(d.target);
			}
			if (nextScene != null)
			{
				foreach (GameObject o in objects)
					o.destroyed = true;
				objects.Clear(); routines.Clear(); doomed.Clear(); touching.Clear();
				activeScene = nextScene;
				nextScene = null;
				scenes[activeScene]();
			}
		}

		static void Step(List<Component> all)
		{
			SendAll(all, "FixedUpdate");
			foreach (Rigidbody2D body in Active<Rigidbody2D>())
				body.transform.position += (Vector3)body.velocity * Time.fixedDeltaTime;
			// Every pair of enabled, overlapping colliders gets trigger messages, with no
			// Rigidbody2D or trigger flag needed, unlike Unity, which requires both. Boxes also
			// ignore rotation.
			List<Collider2D> colliders = Active<Collider2D>().Where(c => c.enabled).ToList();
			var now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps(colliders[j]))
						now.Add((colliders[i], colliders[j]));
			var was = new HashSet<(Collider2D, Collider2D)>(touching);
			var still = new HashSet<(Collider2D, Collider2D)>(now);
			// Lists, not sets, keep the messages in the same order on every run.
			foreach (var (a, b) in now.Concat(touching.Where(p => !still.Contains(p))))
			{
				string message = !still.Contains((a, b)) ? "OnTriggerExit2D" : was.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				foreach (Component c in a.gameObject.components.ToList())
					Send(c, message, b);
				foreach (Component c in b.gameObject.components.ToList())
					Send(c, message, a);
			}
			touching = now;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 down => new Vector2(0, -1);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this / magnitude : this;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 to = target - current;
			return to.magnitude <= maxDistanceDelta ? target : current + to / to.magnitude * maxDistanceDelta;
		}

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	}

	public struct Bounds
	{
		public Vector3 center, size;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Mathf
	{
		public const float PI = MathF.PI, Rad2Deg = 180f / MathF.PI;
		public static float Atan(float f) => MathF.Atan(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Round(float f) => MathF.Round(f);
		public static float Max(float a, float b) => MathF.Max(a, b);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
		public static float unscaledDeltaTime = 1f / 60;
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class Input
	{
		/// <summary>Whether a finger or the left button is down, set by the host: not Unity's.</summary>
		public static bool touching;
		public static Vector3 mousePosition;
		public static bool GetMouseButton(int button) => button == 0 && touching;
	}

	public enum SystemLanguage { English, Spanish, Unknown }
	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage;
		public static RuntimePlatform platform;
		public static void OpenURL(string url) => Engine.Log("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log(message.ToString());
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Reads the prefs from a file and saves them there from then on: not Unity's.</summary>
		public static void UseFile(string path)
		{
			file = path;
			if (path != null && File.Exists(path))
				foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('\t')))
					values[kv[0]] = kv[1] == "int" ? (object)int.Parse(kv[2]) : float.Parse(kv[2], CultureInfo.InvariantCulture);
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		float level = 1;
		public bool isPlaying;
		public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
		bool paused;
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		public Bounds bounds => new Bounds
		{
			center = transform.position,
			size = new Vector3(Math.Abs(transform.localScale.x * size.x), Math.Abs(transform.localScale.y * size.y))
		};

		internal bool Overlaps(Collider2D other)
		{
			Bounds a = bounds, b = other.bounds;
			return Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y;
		}

		internal float Distance(Vector2 point)
		{
			Bounds b = bounds;
			float dx = Math.Max(Math.Abs(point.x - b.center.x) - b.size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - b.center.y) - b.size.y / 2, 0);
			return MathF.Sqrt(dx * dx + dy * dy);
		}
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public static class Physics2D
	{
		/// <summary>
		/// Direction is ignored. Any enabled collider within radius + distance of origin counts,
		/// whichever side it lies on, unlike Unity, which sweeps the circle along direction only.
		/// </summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance) =>
			Engine.Active<Collider2D>().Where(c => c.enabled && c.Distance(origin) <= radius + distance).Select(c => new RaycastHit2D { collider = c }).ToArray();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();

		Vector3 HalfSize => new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize);

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			transform.position + new Vector3((p.x / Screen.width * 2 - 1) * HalfSize.x, (p.y / Screen.height * 2 - 1) * HalfSize.y, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p) =>
			new Vector3(((p.x - transform.position.x) / HalfSize.x + 1) * Screen.width / 2, ((p.y - transform.position.y) / HalfSize.y + 1) * Screen.height / 2);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string name) => Engine.nextScene = name;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
