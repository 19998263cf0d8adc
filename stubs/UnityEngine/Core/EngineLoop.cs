// Stand-in of the Unity engine (not Unity's code): what the Unity player does each frame. It keeps the scene's
// objects, calls the scripts' messages, steps coroutines and invokes, destroys objects and loads scenes. The start
// (and a test) drives it: register the scene builders, LoadLevel the first scene, then call Frame().
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps one scene list and runs the scripts' messages over it. Objects made inside CreateAsset
	/// are flagged as assets and never woken. Others join the scene, and a script gets Awake, then
	/// OnEnable if it is enabled and active, as soon as it is added; while a level is being built,
	/// this waits until the builder returns. LoadLevel only records the name: the next Frame
	/// destroys every root not kept on load, then runs the builder. Message methods and types are
	/// looked up once and cached, misses included.
	/// </summary>
	public static class EngineLoop
	{
		static List<GameObject> scene = new List<GameObject>();
		static List<Component> pending = new List<Component>();
		static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		static List<string> levelNames = new List<string>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pendingLevel;
		static bool loading;
		static bool asset;

		/// <summary>Exceptions thrown by the scripts' messages, logged and counted as Unity does.</summary>
		public static int ExceptionCount;

		/// <summary>The scene builders, in build order (their index is Application.loadedLevel).</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!builders.ContainsKey(name))
				levelNames.Add(name);
			builders[name] = builder;
		}

		/// <summary>Objects created inside this call are assets (prefabs), not in the scene.</summary>
		public static T CreateAsset<T>(Func<T> create)
		{
			bool was = asset;
			asset = true;
			try
			{
				return create();
			}
			finally
			{
				asset = was;
			}
		}

		/// <summary>Forgets every object (each of them compares equal to null, as after the player quit), scene, time
		/// and input: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			scene.Clear();
			pending.Clear();
			destroyQueue.Clear();
			levelNames.Clear();
			builders.Clear();
			pendingLevel = null;
			loading = false;
			asset = false;
			ExceptionCount = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
		}

		internal static void Register(GameObject go)
		{
			if (asset)
				go.isAsset = true;
			else
				scene.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			return new List<GameObject>(scene);
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t))
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null)
					break;
			}
			types[name] = t;
			return t;
		}

		internal static MethodInfo Message(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo m;
			if (messages.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1)
					{
						m = candidate;
						break;
					}
			messages[key] = m;
			return m;
		}

		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Message(b.GetType(), name);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 1 ? (args ?? new object[] { null }) : null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			ExceptionCount++;
			Debug.LogError(e.ToString());
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && b.gameObject.activeSelf && !b.destroyed)
				Call(b, "OnEnable", null);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			if (c.gameObject.isAsset)
				return;
			if (loading)
				pending.Add(c);
			else if (c.gameObject.activeSelf)
				Wake(b);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.isAsset)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				if (loading && pending.Contains(b))
					continue;
				if (go.activeSelf)
					Wake(b);
				else
				{
					if (b.awoken && b.enabled)
						Call(b, "OnDisable", null);
					b.StopAllCoroutines();
				}
			}
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.awoken || !b.gameObject.activeSelf || b.gameObject.isAsset)
				return;
			Call(b, b.enabled ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Wakes the clones that Instantiate made of an asset.</summary>
		internal static void Instantiated(List<GameObject> clones)
		{
			if (asset)
			{
				foreach (GameObject go in clones)
					go.isAsset = true;
				return;
			}
			foreach (GameObject go in clones)
				scene.Add(go);
			foreach (GameObject go in clones)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && go.activeSelf)
						Wake((MonoBehaviour)c);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.destroyed = true;
				go.transform.SetParentKeepLocal(null);
				scene.Remove(go);
			}
			else if (obj is Transform)
				DestroyNow(((Transform)obj).gameObject);
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed)
			{
				if (b.enabled && b.gameObject.activeSelf)
					Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
				b.routines.Clear();
				b.invocations.Clear();
			}
			c.destroyed = true;
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		internal static List<string> Levels
		{
			get { return levelNames; }
		}

		static void BuildLevel(string name)
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = levelNames.IndexOf(name);
			Time.LevelLoaded();
			Debug.Log("Loading level " + name);
			Action builder;
			if (!builders.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			loading = true;
			try
			{
				builder();
			}
			finally
			{
				loading = false;
			}
			WakePending();
			foreach (GameObject go in SceneObjects())
				if (go.activeSelf && !go.destroyed)
					go.Deliver("OnLevelWasLoaded", Application.loadedLevel);
		}

		static void WakePending()
		{
			List<Component> woken = new List<Component>(pending);
			pending.Clear();
			foreach (Component c in woken)
				if (!c.destroyed && c.gameObject.activeSelf)
					Wake((MonoBehaviour)c);
		}

		/// <summary>Runs one frame of the player: Start, FixedUpdate, Update, coroutines, invokes, LateUpdate,
		/// then the destroys and the scene load that the frame asked for.</summary>
		public static void Frame()
		{
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				BuildLevel(name);
			}
			Time.Advance();
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs(b))
				{
					b.started = true;
					// Start's return value is dropped here, so an IEnumerator Start only builds
					// its iterator and never runs as a coroutine, unlike Unity, which runs it as
					// one.
					Call(b, "Start", null);
				}
			while (Time.StepFixed())
				foreach (MonoBehaviour b in live)
					if (b.started && Runs(b))
						Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					Call(b, "Update", null);
			foreach (MonoBehaviour b in LiveBehaviours())
				if (!b.destroyed && b.gameObject.activeSelf)
				{
					foreach (Routine r in b.routines.ToArray())
						r.Resume();
					Invocations(b);
				}
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					Call(b, "LateUpdate", null);
			EndOfFrame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return b.enabled && !b.destroyed && b.gameObject.activeSelf && !b.gameObject.destroyed;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
						live.Add((MonoBehaviour)c);
			return live;
		}

		static void Invocations(MonoBehaviour b)
		{
			foreach (Invocation i in b.invocations.ToArray())
			{
				if (i.time > Time.time)
					continue;
				if (i.repeatRate < 0f)
					b.invocations.Remove(i);
				else
					i.time += Mathf.Max(i.repeatRate, 0.0001f);
				Call(b, i.methodName, null);
			}
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<float, Object> d in destroyQueue.ToArray())
				if (d.Key <= Time.time)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Value);
				}
			Input.EndFrame();
		}
	}

	internal class Invocation
	{
		public string methodName;
		public float time;
		public float repeatRate;

		public Invocation(string methodName, float time, float repeatRate)
		{
			this.methodName = methodName;
			this.time = time;
			this.repeatRate = repeatRate;
		}
	}
}
