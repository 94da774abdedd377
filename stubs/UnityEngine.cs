// Stand-in for the Unity engine: only the members that the game's scripts and the example call.
// Objects and components live in memory, Engine.Run plays the engine's loop (Awake, OnEnable,
// Start, coroutines, LateUpdate), and what would be heard or loaded is printed and kept in Engine.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// This stub only tests for null, whereas Unity also gives false for an object that has
		/// been destroyed.
		/// </summary>
		public static implicit operator bool(Object exists) => exists != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public static GameObject Find(string name) => Engine.Objects.Find(o => o.activeSelf && o.name == name);

		public static GameObject FindWithTag(string tag) => Engine.Objects.Find(o => o.activeSelf && o.tag == tag);

		/// <summary>
		/// In this stub the new script wakes only on the next Engine.Run frame or on
		/// SetActive(true). Unity calls Awake and OnEnable at once when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Switches the object; its scripts get Awake the first time, then OnEnable or OnDisable.</summary>
		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			activeSelf = value;
			foreach (var script in GetComponents<MonoBehaviour>())
			{
				if (value)
					script.Enable();
				else if (script.awake)
					script.Call("OnDisable");
			}
		}

		/// <summary>Calls the method on every script that has it, as a coroutine when it is one.</summary>
		public void SendMessage(string methodName)
		{
			var received = false;
			foreach (var script in GetComponents<MonoBehaviour>())
				received |= script.Call(methodName);
			if (!received)
				Engine.Print("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { Body = routine });

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		internal bool Call(string methodName)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method == null)
				return false;
			if (method.Invoke(this, null) is IEnumerator routine)
				StartCoroutine(routine);
			return true;
		}
	}

	/// <summary>The engine's loop, which Unity itself runs; a frame lasts Time.deltaTime.</summary>
	public static class Engine
	{
		internal class Routine
		{
			public IEnumerator Body;
			public float ResumeAt;
		}

		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Log = new List<string>();
		static readonly List<Routine> routines = new List<Routine>();

		/// <summary>Empties the scene and restarts the clock.</summary>
		public static void Clear()
		{
			Objects.Clear();
			routines.Clear();
			Log.Clear();
			Time.time = 0;
		}

		public static void Run(float seconds)
		{
			// Unlike Unity, these frames call no Update or FixedUpdate.
			for (var frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0; frames--)
			{
				foreach (var script in Scripts().Where(s => !s.awake))
					script.Enable();
				foreach (var script in Scripts().Where(s => !s.started))
				{
					script.started = true;
					script.Call("Start");
				}
				Time.time += Time.deltaTime;
				foreach (var routine in routines.Where(r => r.ResumeAt <= Time.time).ToArray())
					Step(routine);
				foreach (var script in Scripts())
					script.Call("LateUpdate");
			}
		}

		public static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		static List<MonoBehaviour> Scripts() => Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

		/// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it that long, anything else a frame.</summary>
		internal static void Step(Routine routine)
		{
			routines.Remove(routine);
			if (!routine.Body.MoveNext())
				return;
			routine.ResumeAt = Time.time + (routine.Body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
			routines.Add(routine);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s and writable in this stub. Unity's deltaTime is read-only and follows
		/// each frame's real length.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>Turns about z, then x, then y, as Unity does; angles in degrees.</summary>
		public static Quaternion Euler(float x, float y, float z) => About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);

		static Quaternion About(float x, float y, float z, float degrees)
		{
			var half = degrees * Mathf.Deg2Rad / 2;
			var sin = MathF.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			var turned = rotation * new Quaternion(point.x, point.y, point.z, 0) * new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
			return new Vector3(turned.x, turned.y, turned.z);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 angles;

		/// <summary>Each angle is kept within 0..360.</summary>
		public Vector3 eulerAngles
		{
			get => angles;
			set => angles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
		}

		/// <summary>Turns to face the target: yaw about y, then pitch about x (positive looks down).</summary>
		public void LookAt(Transform target)
		{
			var to = target.position - position;
			var yaw = MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg;
			var pitch = -MathF.Atan2(to.y, MathF.Sqrt(to.x * to.x + to.z * to.z)) * Mathf.Rad2Deg;
			eulerAngles = new Vector3(pitch, yaw, 0);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;
		public const float Rad2Deg = 180 / MathF.PI;

		public static float Clamp01(float value) => Math.Clamp(value, 0, 1);

		public static int RoundToInt(float f) => (int)MathF.Round(f);

		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		/// <summary>Lerp that goes the short way round through 360.</summary>
		public static float LerpAngle(float a, float b, float t)
		{
			var delta = Repeat(b - a, 360);
			if (delta > 180)
				delta -= 360;
			return a + delta * Clamp01(t);
		}

		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Saved values; kept in the key=value file that PLAYERPREFS names, or in memory alone.</summary>
	public static class PlayerPrefs
	{
		static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
		static readonly Dictionary<string, string> values = Load();

		static Dictionary<string, string> Load()
		{
			var loaded = new Dictionary<string, string>();
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
				foreach (var pair in File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2))
					loaded[pair[0]] = pair[1];
			return loaded;
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			// This stub writes the file on every set, whereas Unity writes saved values on
			// PlayerPrefs.Save or when the application quits.
			Save();
		}

		static void Save()
		{
			if (!string.IsNullOrEmpty(file))
				File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
		public static float GetFloat(string key) => float.TryParse(GetString(key), out var value) ? value : 0;
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetFloat(string key, float value) => Set(key, value.ToString());

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public static class Application
	{
		/// <summary>
		/// This stub only prints and logs the load and keeps the current scene, whereas Unity would
		/// replace the scene with the named level.
		/// </summary>
		public static void LoadLevel(string name) => Engine.Print("LoadLevel " + name);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color color) => colors[name] = color;

		public Color GetColor(string name) => colors.TryGetValue(name, out var color) ? color : default;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// This stub prints the clip's name instead of playing it, as Unity would.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Engine.Print(gameObject.name + ": sound " + clip.name);
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float length;
		public float speed = 1;
	}

	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : null;

		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };

		/// <summary>
		/// This stub prints instead of playing the clip, so no animation time passes, unlike Unity.
		/// </summary>
		public void Play(string animation) => Engine.Print(gameObject.name + ": animation " + animation);
	}
}
