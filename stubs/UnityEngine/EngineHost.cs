// Stand-in for the Unity player's loop, for the host program and the tests: it runs frames (Start,
// Update, coroutines, Invoke), sends the lifecycle messages by name, loads the scenes registered per
// name and keeps the prefabs registered per path for Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int resumeFrame;
			public float resumeTime;
			public WWW download;
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loading;
		private static string pendingLevel;
		private static int frameCount;

		/// <summary>Set by Application.Quit; the host then exits.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build)
		{
			sceneBuilders[name] = build;
		}

		/// <summary>Takes the tree out of the scene: a prefab is only copied by Instantiate.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (GameObject o in prefab.Tree()) scene.Remove(o);
			prefabs[path] = prefab;
		}

		/// <summary>Clears the scene, time, pending work and the application state.</summary>
		public static void Reset()
		{
			foreach (GameObject o in scene.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
			scene.Clear();
			routines.Clear();
			invokes.Clear();
			pendingStart.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.Clear();
		}

		/// <summary>Unloads the scene and builds the named one; its active objects get Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			Reset();
			loading = true;
			try {
				sceneBuilders[name]();
			} finally {
				loading = false;
			}
			foreach (GameObject o in scene.ToList()) {
				if (o.activeSelf && scene.Contains(o)) Activate(o);
			}
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		/// <summary>One frame: Start where pending, Update, then due coroutines and invokes; a level asked for loads at its end.</summary>
		public static void Frame(float deltaTime = 1 / 30f)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in pendingStart.ToList()) {
				pendingStart.Remove(b);
				if (b.enabledSent && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (GameObject o in scene.ToList()) {
				if (!o.activeSelf || !scene.Contains(o)) continue;
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
					if (b.started && b.enabledSent) Call(b, "Update", null);
				}
			}
			foreach (Routine r in routines.ToList()) {
				if (!routines.Contains(r)) continue;
				bool due = r.download != null ? r.download.isDone : frameCount >= r.resumeFrame && Time.time >= r.resumeTime;
				if (due) Step(r);
			}
			foreach (Invocation i in invokes.ToList()) {
				if (i.owner.gameObject.destroyed) invokes.Remove(i);
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (i.repeat < 0) invokes.Remove(i);
				else i.at += i.repeat;
				Call(i.owner, i.method, null);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs the given seconds of frames.</summary>
		public static void Run(float seconds, float deltaTime = 1 / 30f)
		{
			for (float t = 0; t < seconds - deltaTime / 2; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>Sends a message to every active object, as the player does for OnApplicationPause and OnApplicationQuit.</summary>
		public static void SendToAll(string methodName, object value = null)
		{
			foreach (GameObject o in scene.ToList()) o.SendMessage(methodName, value);
		}

		internal static void ActiveChanged(List<GameObject> changed)
		{
			if (loading) return;
			foreach (GameObject o in changed) {
				if (!scene.Contains(o)) continue;
				if (o.activeSelf) Activate(o);
				else Deactivate(o);
			}
		}

		internal static void Activate(GameObject o)
		{
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
				if (!o.activeSelf) return;
				Enable(b);
			}
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
				if (!b.gameObject.activeSelf) return;
			}
			if (!b.enabledSent) {
				b.enabledSent = true;
				Call(b, "OnEnable", null);
				if (!b.started) pendingStart.Add(b);
			}
		}

		internal static void Deactivate(GameObject o)
		{
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.enabledSent) continue;
				b.enabledSent = false;
				routines.RemoveAll(r => r.owner == b);
				Call(b, "OnDisable", null);
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		private static void Step(Routine r)
		{
			r.download = null;
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.resumeFrame = frameCount + 1;
			r.resumeTime = 0;
			if (r.body.Current is WaitForSeconds wait) r.resumeTime = Time.time + wait.seconds;
			if (r.body.Current is WWW www) r.download = www;
		}

		/// <summary>Calls a method by name, public or not, declared on the type or a base type.</summary>
		internal static void Call(object target, string methodName, object value)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				}
				methods[(type, methodName)] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
