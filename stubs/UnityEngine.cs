// Stand-in for the Unity engine (UnityEngine). No renderer, physics, speaker or screen: it holds the
// members that src/ calls and plays the engine's loop for a host. Engine.Scenes builds the scene that
// Application.LoadLevel asks for, Engine.Frame runs one frame (Start, Update, then coroutines) and
// Engine.Run runs frames for a span of game time. PlayerPrefs are kept in PlayerPrefs.txt.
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
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Destroy acts at once here, removing a component, or an object with its children, right
		/// away, unlike Unity, which destroys after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj)
				return;
			Component component = obj as Component;
			if (component != null)
				component.gameObject.components.Remove(component);
			else
				Engine.Remove((GameObject)obj);
			obj.destroyed = true;
		}

		/// <summary>
		/// The clone here is an empty object with only a Transform and the given position, and a
		/// component original gives back that Transform; Unity copies every component and child and
		/// returns the same type as the original.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			return original is Component ? clone.transform : clone;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return (Transform)components[0]; } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.Active().FirstOrDefault(o => o.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Active().Where(o => o.tag == tag).ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= behaviour.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// position here is a plain field, so moving a parent leaves its children where they are,
		/// unlike Unity, where a child moves with its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localEulerAngles;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine
		{
			public IEnumerator steps;
			public string methodName;
			public bool stopped;
			public int frame;
			public float resumeAt;
		}

		internal bool started;
		List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine)
		{
			StartCoroutine(routine, null);
		}

		// Started by name, a coroutine can be stopped by that name.
		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
		}

		void StartCoroutine(IEnumerator routine, string methodName)
		{
			Routine coroutine = new Routine { steps = routine, methodName = methodName };
			routines.Add(coroutine);
			Step(coroutine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Routine routine in routines.Where(r => r.methodName == methodName).ToList())
			{
				routine.stopped = true;
				routines.Remove(routine);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Routine routine in routines)
				routine.stopped = true;
			routines.Clear();
		}

		void Step(Routine routine)
		{
			bool more = false;
			try
			{
				more = routine.steps.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + " in " + GetType().Name + ": " + e.Message);
			}
			if (!more || routine.stopped)
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.frame = Engine.frame;
			routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
		}

		internal void Resume()
		{
			foreach (Routine routine in routines.ToList())
				if (!routine.stopped && Engine.frame > routine.frame && Time.time + 0.001f >= routine.resumeAt)
					Step(routine);
		}

		// Calls a method of this behaviour by name, private ones included, as Unity does for its
		// messages; says whether there was one.
		internal bool Call(string methodName, object value)
		{
			int count = value == null ? 0 : 1;
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
			if (method == null)
				return false;
			try
			{
				method.Invoke(this, value == null ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + GetType().Name + "." + methodName + ": " + e.InnerException.Message);
			}
			return true;
		}
	}

	// The host's side of the engine: the scenes it builds and the frames it runs.
	public static class Engine
	{
		public const float Step = 0.05f;
		public static Action[] Scenes;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int frame;

		internal static IEnumerable<GameObject> Active()
		{
			return objects.Where(o => o.activeInHierarchy).ToList();
		}

		static List<MonoBehaviour> Live()
		{
			return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		internal static void Remove(GameObject obj)
		{
			foreach (Transform child in obj.transform.children)
				Remove(child.gameObject);
			obj.destroyed = true;
			objects.Remove(obj);
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = Step;
			Time.time = (float)(frame * (double)Step);
			List<MonoBehaviour> fresh;
			while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
				foreach (MonoBehaviour behaviour in fresh)
				{
					behaviour.started = true;
					behaviour.Call("Start", null);
				}
			foreach (MonoBehaviour behaviour in Live())
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					behaviour.Call("Update", null);
			foreach (MonoBehaviour behaviour in Live())
				behaviour.Resume();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Step); i++)
				Frame();
		}
	}

	/// <summary>
	/// Time here moves only when Engine.Frame runs, in fixed 0.05-second steps, unlike Unity's,
	/// which follows the real clock.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index)
		{
			Action build = Engine.Scenes[index];
			foreach (GameObject obj in Engine.objects)
				obj.destroyed = true;
			Engine.objects.Clear();
			loadedLevel = index;
			build();
		}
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

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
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

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		/// <summary>
		/// Only int values are held, in PlayerPrefs.txt in the working directory, unlike Unity's
		/// PlayerPrefs, which also stores floats and strings.
		/// </summary>
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, int>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int split = line.LastIndexOf('=');
							prefs[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
						}
				}
				return prefs;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			Prefs.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until quit or PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("audio play: " + name);
		}

		public void Stop()
		{
			isPlaying = false;
			Debug.Log("audio stop: " + name);
		}
	}

	public class Camera : Behaviour
	{
	}

	public enum WrapMode { Once, Loop }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;

		public void Play(string animation)
		{
			Debug.Log("animation play: " + name + " " + animation + " (" + wrapMode + ")");
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("particles play: " + name);
		}

		public void Stop()
		{
			isPlaying = false;
			Debug.Log("particles stop: " + name);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}
}
