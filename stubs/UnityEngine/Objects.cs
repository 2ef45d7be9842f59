// Stands in for the Unity engine: its objects, components and player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		/// <summary>
		/// Only a null check here; Unity also gives false for an object that has been destroyed.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		void Refresh()
		{
			foreach (var b in components.OfType<Behaviour>().ToList())
				b.Refresh();
			foreach (var child in transform.children.ToList())
				child.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			(component as Behaviour)?.Refresh();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			var found = activeInHierarchy ? GetComponent<T>() : default(T);
			foreach (var child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, new[] { value });
		}

		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (var receiver in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(receiver, methodName, args);
			// This is a plain console line here; Unity reports a missing receiver as an error.
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// An undefined tag gives null here, and an empty array from FindGameObjectsWithTag, unlike
		/// Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true, awoken, live;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Refresh(); }
		}

		internal bool IsLive { get { return live; } }

		internal void Refresh()
		{
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake", null);
			}
			if (!active)
				Engine.StopCoroutines(this, null);
			if (live == (active && isEnabled))
				return;
			live = !live;
			Engine.Call(this, live ? "OnEnable" : "OnDisable", null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns void here, unlike Unity, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName, object value)
		{
			var method = Engine.Find(this, methodName, 1);
			Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add(Tuple.Create(this, methodName, Engine.Now + time));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	// The host's side of the engine: the loaded objects and the frame that runs them.
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double resumeAt;
			public int frame;
			public bool done;
		}

		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> Invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Action> nextFrame = new List<Action>();
		static int frame;
		internal static double Now;

		public static void Clear()
		{
			Objects.Clear();
			Invokes.Clear();
			routines.Clear();
			nextFrame.Clear();
		}

		public static void NextFrame(Action action)
		{
			nextFrame.Add(action);
		}

		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Now += deltaTime;
			var actions = nextFrame.ToList();
			nextFrame.Clear();
			actions.ForEach(a => a());
			var behaviours = Objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
			foreach (var b in behaviours.Where(b => b.IsLive && !b.started))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			foreach (var b in behaviours.Where(b => b.IsLive))
				Call(b, "Update", null);
			foreach (var r in routines.ToList())
				if (!r.done && r.frame < frame && Now >= r.resumeAt - 1e-4)
					Step(r);
			routines.RemoveAll(r => r.done);
			foreach (var invoke in Invokes.Where(i => Now >= i.Item3 - 1e-4).ToList())
			{
				Invokes.Remove(invoke);
				Call(invoke.Item1, invoke.Item2, null);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			var routine = new Routine { owner = owner, body = body, name = name };
			routines.Add(routine);
			Step(routine);
		}

		internal static void StopCoroutines(Behaviour owner, string name)
		{
			foreach (var r in routines.Where(r => r.owner == owner && (name == null || r.name == name)))
				r.done = true;
		}

		static void Step(Routine routine)
		{
			routine.frame = frame;
			try
			{
				routine.done = !routine.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				routine.done = true;
			}
			var wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = Now + (wait == null ? 0 : wait.seconds);
		}

		internal static MethodInfo Find(object target, string name, int parameters)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				if (method != null)
					return method;
			}
			return null;
		}

		internal static bool Call(Behaviour target, string name, object[] args)
		{
			var method = Find(target, name, args == null ? 0 : args.Length);
			if (method == null)
				return false;
			if (args != null)
			{
				var type = method.GetParameters()[0].ParameterType;
				if (args[0] != null && !type.IsInstanceOfType(args[0]))
					args = new[] { Convert.ChangeType(args[0], type) };
			}
			try
			{
				if (method.Invoke(target, args) is IEnumerator routine)
					StartCoroutine((MonoBehaviour)target, routine, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
			return true;
		}
	}
}
