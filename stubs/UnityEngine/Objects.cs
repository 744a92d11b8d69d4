// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Transform,
// MonoBehaviour, Renderer and the components the game uses), with Unity 3 semantics: `active` is
// the object's own flag and SetActiveRecursively sets a whole tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene objects that work directly on EngineHost's lists. A new GameObject joins
	/// EngineHost.scene, and changes to its active flag go to EngineHost, which sends Awake,
	/// OnEnable and OnDisable. Instantiate deep-clones a tree and remaps the references that point
	/// into it.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>
		/// Unity destroys at the end of the frame and also accepts components. This stub destroys
		/// at once and ignores anything that is not a GameObject.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null || go.destroyed) return;
			List<GameObject> tree = go.Tree();
			foreach (GameObject o in tree) {
				if (o.activeSelf) EngineHost.Deactivate(o);
			}
			foreach (GameObject o in tree) {
				o.destroyed = true;
				EngineHost.scene.Remove(o);
			}
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			go.transform.parentTransform = null;
		}

		/// <summary>Deep-clones a GameObject tree; fields that point into the original tree point into the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unity names the clone with "(Clone)" added and copies only serialized fields. Here
			// the clone keeps the source name, and every instance field of the script types is
			// copied.
			GameObject source = original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<object, object> pair in map.ToList()) {
				if (pair.Key is Component && !(pair.Key is Transform) && !(pair.Key is Renderer)) CopyFields(pair.Key, pair.Value, map);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (!EngineHost.loading) {
				foreach (GameObject o in clone.Tree()) {
					if (o.activeSelf) EngineHost.Activate(o);
				}
			}
			return clone;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.activeSelf = source.activeSelf;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.renderer.material.mainTexture = source.renderer.material.mainTexture;
			map[source] = clone;
			map[source.transform] = clone.transform;
			map[source.renderer] = clone.renderer;
			foreach (Component c in source.components) {
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.parentTransform = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(from);
					if (value is Object[] array) {
						Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
						for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array[i], map), i);
						value = copy;
					} else {
						value = Remap(value, map);
					}
					f.SetValue(to, value);
				}
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public readonly Renderer renderer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			renderer = new Renderer { gameObject = this };
			EngineHost.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		/// <summary>This object's own flag; its children keep theirs.</summary>
		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				EngineHost.ActiveChanged(new List<GameObject> { this });
			}
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> changed = new List<GameObject>();
			foreach (GameObject o in Tree()) {
				if (o.activeSelf != state) {
					o.activeSelf = state;
					changed.Add(o);
				}
			}
			EngineHost.ActiveChanged(changed);
		}

		/// <summary>This object and every descendant, parents before children.</summary>
		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { this };
			foreach (Transform child in transform.children) list.AddRange(child.gameObject.Tree());
			return list;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Tree().Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeSelf && EngineHost.scene.Contains(this) && !EngineHost.loading && component is MonoBehaviour behaviour) {
				EngineHost.Enable(behaviour);
			}
			return component;
		}

		/// <summary>Calls the method by name on each script of this object; inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeSelf || destroyed) return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				// Unity logs an error when no script has the method. This stub skips it silently.
				EngineHost.Call(b, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			// Unity also accepts a path with slashes. This stub compares the name alone.
			return EngineHost.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Unity throws for a tag that is not defined. This stub returns an empty array.
			return EngineHost.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		/// <summary>The parent's world position plus the local one; rotation and scale are ignored.</summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enabledSent;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.StartRoutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 320;

		/// <summary>Orthographic: the screen's centre is the camera's position, one unit a pixel at the default size.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unitsPerPixel = orthographicSize * 2 / Screen.height;
			return new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, 0) + transform.position;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// Plays nothing, unlike Unity. It only sets isPlaying and logs the clip's name.
			isPlaying = true;
			if (clip != null) Console.WriteLine("[music] " + clip.name);
		}

		public void Pause() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Empty in this stub, where Unity starts emitting particles.
		/// </summary>
		public void Play() {}
	}

	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class AudioClip : Object {}

	public class TextAsset : Object
	{
		public string text;
	}
}
