// Stand-in for the Unity engine: the members the game's scripts, the example and the tests call.
// No rendering and no physics; PlayerLoop.Frame is its own, for the host that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		// As in Unity, a destroyed object equals null and is false.
		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Unity also accepts a component and clones its whole GameObject; here a non-GameObject
		/// original is null after the cast and throws.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var source = original as GameObject;
			var copy = new GameObject(source.name + "(Clone)");
			copy.components.Clear();
			foreach (var c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		/// <summary>
		/// Unity destroys at the end of the frame; here the object counts as null at once.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				GameObject.scene.Remove(g);
				foreach (var c in g.components) c.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf => active;
		public void SetActive(bool value) => active = value;
		public Transform transform => GetComponent<Transform>();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
			{
				var m = b.GetType().GetMethod(methodName, MonoBehaviour.Any);
				if (m != null && b) m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		/// <summary>
		/// Unity's Find skips inactive objects; this one returns them too.
		/// </summary>
		public static GameObject Find(string name) => scene.Find(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		bool started;
		List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal void Frame()
		{
			if (!started)
			{
				started = true;
				Call("Start");
			}
			if (this) Call("Update");
			foreach (var r in routines.ToArray())
				if (this && r.wake <= Time.time)
				{
					routines.Remove(r);
					StartCoroutine(r.routine);
				}
		}

		void Call(string method) => GetType().GetMethod(method, Any, null, Type.EmptyTypes, null)?.Invoke(this, null);
	}

	public static class PlayerLoop
	{
		// One frame: Time moves on, then each live behaviour of each active object gets Start once,
		// Update, and its coroutines that are due.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var g in GameObject.scene.ToArray())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
					if (b && g.activeSelf) b.Frame();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 forward = new Vector3(0, 0, 1);
		/// <summary>
		/// Unity turns the rotation, from which forward follows; here only forward changes.
		/// </summary>
		public void LookAt(Transform target) => forward = (target.position - position).normalized;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public Vector3 normalized
		{
			get
			{
				float m = MathF.Sqrt(x * x + y * y + z * z);
				return m > 0 ? new Vector3(x / m, y / m, z / m) : this;
			}
		}
	}

	public struct Quaternion { public float x, y, z, w; }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
	public class Rigidbody : Component { public RigidbodyConstraints constraints; }
	public class Collider : Component { }
	public class SphereCollider : Collider { }
	public class Renderer : Component { public bool enabled = true; }
	public class Sprite : Object { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, unlike Unity, which saves them between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android }

	public static class Application
	{
		/// <summary>
		/// A settable field here; Unity's is read-only.
		/// </summary>
		public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static event Action quitting;
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		/// <summary>
		/// Only raises the event; a Unity player would also close.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Image : Component { public Sprite sprite; }
	public class Button : Component { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name;
		public GameObject[] GetRootGameObjects() => GameObject.scene.ToArray();
	}

	public static class SceneManager
	{
		static Scene active;
		// The host builds the scene's objects here.
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName)
		{
			// Unity loads the scene in the next frame; here the old objects go and the new scene
			// is built at once.
			foreach (var g in GameObject.scene.ToArray()) Object.Destroy(g);
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
