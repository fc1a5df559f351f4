// Plain stand-in for the Unity engine (not the engine: no rendering, no collision detection, no sound device).
// Objects, components and the messages the engine sends them by name; Host (Host.cs) runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var component = original as Component;
			var source = OwnerOf(original);
			// Only the object and its components are copied, shallowly, so reference fields point
			// at the same objects; Unity also copies child objects.
			var copy = (GameObject)source.MemberwiseClone();
			copy.name = source.name + "(Clone)";
			copy.kept = false;
			copy.components = source.components.Select(sourceComponent =>
			{
				var clone = (Component)sourceComponent.MemberwiseClone();
				clone.gameObject = copy;
				clone.awoken = clone.started = false;
				return clone;
			}).ToList();
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.parent = null;
			GameObject.world.Add(copy);
			if (copy.activeInHierarchy)
				copy.Wake();
			return (T)(component == null ? copy : (Object)copy.components[source.components.IndexOf(component)]);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			// Here obj must be a GameObject; Unity also takes a component and removes only that
			// component.
			Host.destroys.Add(((GameObject)obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			OwnerOf(target).kept = true;
		}

		static GameObject OwnerOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> world = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool destroyed, kept;

		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; internal set; }
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

		// Objects made while a scene loads belong to it; any other is a prefab until it is instantiated.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			UnityEngine.SceneManagement.SceneManager.loading?.Add(this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!world.Contains(this))
				return;
			if (wasActive && !value)
				Send("OnDisable");
			else if (!wasActive && activeInHierarchy)
				Wake();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return world.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		// Awake (once), then OnEnable while the object stays active, component by component.
		internal void Wake()
		{
			foreach (var component in components.ToArray())
			{
				if (!activeInHierarchy)
					return;
				bool first = !component.awoken;
				component.awoken = true;
				if (component is MonoBehaviour behaviour)
				{
					if (first)
						behaviour.Send("Awake");
					if (activeInHierarchy && behaviour.enabled)
						behaviour.Send("OnEnable");
				}
				else if (first && component is AudioSource source && source.playOnAwake)
					source.Play();
			}
		}

		internal void Send(string message, params object[] args)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send(message, args);
		}

		internal void DestroyNow()
		{
			if (destroyed)
				return;
			// Only OnDisable is sent here; Unity also sends OnDestroy to behaviours that have
			// awoken.
			if (activeInHierarchy)
				Send("OnDisable");
			destroyed = true;
			world.Remove(this);
			foreach (var child in world.Where(g => g.transform.parent == transform).ToArray())
				child.DestroyNow();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine through; a nested routine started inside runs through where it is started.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Yielded values such as waits are ignored, so the routine ends within this call;
			// Unity resumes it on later frames.
			while (routine.MoveNext()) { }
			return new Coroutine();
		}

		public static void print(object message)
		{
			System.Console.WriteLine(message);
		}

		internal void Send(string message, params object[] args)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class Coroutine { }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any active camera counts here; Unity's main is the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => FindObjectOfType<Camera>();
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class RangeAttribute : System.Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
