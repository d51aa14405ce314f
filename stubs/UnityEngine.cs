// Stand-in for the Unity engine (UnityEngine), which cannot run here: the part of its API that the game
// calls, and Engine, the frame loop that a host program runs in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			return (object)a == b || Dead(a) && Dead(b);
		}
		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
		static bool Dead(Object o)
		{
			return (object)o == null || o.destroyed;
		}
		public static Object Instantiate(Object original)
		{
			// The copy keeps the original's name and gets Awake only at the next Engine frame.
			// Unity adds (Clone) to the name and wakes an active copy at once.
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Copy(root, copies);
			foreach (object copy in copies.Values)
			{
				Remap(copy, copies);
			}
			((GameObject)copies[root]).transform.parent = null;
			return (Object)copies[original];
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform transform = ((GameObject)copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}
		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Engine.clock + t));
		}
		static void Copy(GameObject gameObject, Dictionary<object, object> copies)
		{
			copies[gameObject] = gameObject.MemberwiseClone();
			foreach (Component component in gameObject.components)
			{
				copies[component] = component.MemberwiseClone();
				Engine.components.Add((Component)copies[component]);
			}
			foreach (Transform child in gameObject.transform.children)
			{
				Copy(child.gameObject, copies);
			}
		}
		// Unity copies lists and arrays with the object; references into the copied tree point at the copies.
		static void Remap(object copy, Dictionary<object, object> copies)
		{
			for (Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					if (value is IList list)
					{
						list = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null && copies.TryGetValue(list[i], out object item))
							{
								list[i] = item;
							}
						}
						field.SetValue(copy, list);
					}
					else if (value != null && copies.TryGetValue(value, out object mapped))
					{
						field.SetValue(copy, mapped);
					}
				}
			}
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
			// behaviours.
			active = value;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next Engine frame here, while Unity calls it inside AddComponent
			// on an active object.
			T component = new T();
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			// Inactive objects are searched too, unlike Unity's form without arguments, which
			// finds components only on active objects.
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
			{
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
		public void SendMessage(string methodName, object value)
		{
			// A name that no component defines is skipped silently here. Unity's SendMessage by
			// default logs an error when nothing receives it.
			foreach (Component component in components.ToArray())
			{
				Engine.Call(component, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Collider : Behaviour
	{
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// A plain field: nothing moves the object by it, unlike Unity's physics.
		/// </summary>
		public Vector3 velocity;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation;
		public Transform parent { get; internal set; }
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// The world position is the parent's plus the local offset, with no rotation or scale,
			// unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
		}
		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string childName in path.Split('/'))
			{
				found = found?.children.Find(child => child.name == childName);
			}
			return found;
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
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 zero { get { return new Vector3(); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1E-05f ? this * (1f / magnitude) : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}
	}

	public struct Quaternion
	{
	}

	public static class Resources
	{
		// The assets that the host puts in the game's Resources folders, by path.
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			assets.TryGetValue(path, out Object asset);
			return asset;
		}
		public static T Load<T>(string path) where T : Object
		{
			// When the path has no asset, this form throws NullReferenceException, while Unity's
			// returns null.
			return Load(path) as T ?? ((GameObject)Load(path)).GetComponent<T>();
		}
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max)
		{
			return Math.Min(Math.Max(value, min), max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float unscaledDeltaTime;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory for the run only, while Unity keeps PlayerPrefs on disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;

		public static void LoadLevel(string name)
		{
			// Only the name changes here. Unity also replaces the scene's objects with those of
			// the new scene.
			loadedLevelName = name;
			Debug.Log("Scene loaded: " + name);
		}
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}

	public struct LayerMask
	{
		// The layer names of the project's settings, which the host sets.
		public static string[] layerNames = new string[32];

		public static string LayerToName(int layer)
		{
			return layerNames[layer] ?? string.Empty;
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

	// The player loop: each frame wakes and starts new behaviours, updates the started ones on active
	// objects, advances time and destroys what is due.
	public static class Engine
	{
		public const float frameTime = 1f / 64f;
		internal static List<Component> components = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static float clock;
		static HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();

		public static void Run(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / frameTime); frame > 0; frame--)
			{
				Time.unscaledDeltaTime = frameTime;
				Step("Awake", awoken);
				Step("Start", started);
				Step("Update", null);
				clock += Time.deltaTime;
				foreach (KeyValuePair<Object, float> due in destroys.FindAll(item => item.Value <= clock))
				{
					Kill(due.Key);
					destroys.Remove(due);
				}
				components.RemoveAll(component => component.destroyed);
			}
		}
		public static void Clear()
		{
			foreach (Component component in components)
			{
				Kill(component.gameObject);
			}
			components.Clear();
			destroys.Clear();
			awoken.Clear();
			started.Clear();
		}
		static void Step(string message, HashSet<Component> once)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed
					&& (once == null ? started.Contains(behaviour) : once.Add(behaviour)))
				{
					Call(behaviour, message, null);
				}
			}
		}
		static void Kill(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				gameObject.components.ForEach(Kill);
				gameObject.transform.children.ForEach(child => Kill(child.gameObject));
			}
		}
		internal static void Call(Component component, string methodName, object value)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}
}
