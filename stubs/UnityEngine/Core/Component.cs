// Stand-in of the Unity engine (not Unity's code): components, behaviours and the scripts' base class.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public bool active
		{
			get { return owner.active; }
			set { owner.active = value; }
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return owner.renderer; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public GUIText guiText { get { return owner.guiText; } }
		public Camera camera { get { return owner.camera; } }
		public Animation animation { get { return owner.animation; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Routine> routines = new List<Routine>();
		internal List<Invocation> invocations = new List<Invocation>();

		public bool useGUILayout = true;

		internal void ResetRuntime()
		{
			awoken = false;
			started = false;
			routines = new List<Routine>();
			invocations = new List<Invocation>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = EngineLoop.Message(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartRoutine(e, methodName);
		}

		Coroutine StartRoutine(IEnumerator e, string methodName)
		{
			Routine r = new Routine(this, e, methodName);
			routines.Add(r);
			r.Step();
			return r.handle;
		}

		/// <summary>As Unity's: stops the coroutines of that name that wait to resume, not one that is running and
		/// makes the call.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Routine r in routines.ToArray())
				if (r.methodName == methodName && !r.running)
					r.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Routine r in routines.ToArray())
				r.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation(methodName, Time.time + time, -1f));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
