// Stand-in of the Unity engine (not Unity's code): a game object, its tag, its components and its messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		string objectTag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			EngineLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(bool bare)
		{
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public string tag
		{
			get { return objectTag; }
			// Any string is taken as a tag here, while Unity throws for a tag that is not defined
			// in its tag manager.
			set { objectTag = value; }
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				activeSelf = value;
				EngineLoop.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			EngineLoop.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			return AddComponent(EngineLoop.FindType(className));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, found, includeInactive);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found, bool includeInactive)
		{
			if (!includeInactive && !activeSelf)
				return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, found, includeInactive);
		}

		public void SendMessageUpwards(string methodName)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				received |= t.gameObject.Deliver(methodName, null);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo m = EngineLoop.Message(c.GetType(), methodName);
				if (m == null)
					continue;
				received = true;
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (result is System.Collections.IEnumerator)
					((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeSelf)
					continue;
				if (name.IndexOf('/') < 0)
				{
					if (go.name == name)
						return go;
				}
				else if (go.transform.parent == null)
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (go.name == path.Substring(0, slash))
					{
						Transform t = go.transform.Find(path.Substring(slash + 1));
						if (t != null)
							return t.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeSelf && go.objectTag == tag)
					found.Add(go);
			return found.ToArray();
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }
	}
}
