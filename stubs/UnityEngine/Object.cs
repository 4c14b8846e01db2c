// Stand-in for the Unity engine's object model: objects, game objects, components, transforms,
// behaviours and coroutines. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDead { get { return destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsDead; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		// A prefab is a recipe registered by the start; instantiating it builds a new copy, whose
		// Awake runs once all its fields and children are set.
		public static T Instantiate<T>(T original) where T : Object
		{
			var prefab = original as GameObject;
			// Anything but a registered prefab throws here, whereas the engine clones any object,
			// scene objects included.
			if (prefab == null || prefab.recipe == null)
				throw new ArgumentException("Only prefabs can be instantiated: " + original?.name);
			return Engine.Build(prefab.recipe) as T;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal Func<GameObject> recipe;
		internal bool keep;
		bool isActive = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		GameObject(string name, Func<GameObject> recipe)
		{
			this.name = name;
			this.recipe = recipe;
		}

		public static GameObject Prefab(string name, Func<GameObject> recipe) { return new GameObject(name, recipe); }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy { get { return isActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } }

		public void SetActive(bool value)
		{
			isActive = value;
			if (value)
				Engine.WakeAll();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && Engine.building == 0)
				mb.Wake();
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : class
		{
			var found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : class
		{
			if (!t.gameObject.activeSelf)
				return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (var child in t.children)
				Collect(child, found);
		}

		// Calls the named method, public or private, on every behaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour declares is skipped silently, whereas the engine by
			// default logs an error for a message with no receiver.
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				mb.Call(methodName, value == null ? new object[0] : new[] { value });
		}

		// A name finds the first active object of that name; "a/b" then walks down to child b.
		public static GameObject Find(string name)
		{
			var parts = name.Split(new[] { '/' }, 2);
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
					continue;
				var t = parts.Length == 1 ? go.transform : go.transform.FindChild(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool IsDead { get { return destroyed || gameObject.destroyed; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		/// <summary>
		/// Only local values exist, with no world position, so moving a parent computes nothing for
		/// its children.
		/// </summary>
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		// Finds a child by name, inactive ones too; "a/b" walks down the path.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it, like SetActive, never runs OnEnable or OnDisable, which the
		/// engine calls on such changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake()
		{
			awoken = true;
			Call("Awake");
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Calls a message method, public or private, declared here or on a base class; an
		// exception is logged and the game goes on, as in the engine.
		internal object Call(string method, params object[] args)
		{
			var key = (GetType(), method, args.Length);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var type = GetType(); m == null && type != typeof(MonoBehaviour); type = type.BaseType)
					m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			try
			{
				return m?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Call(methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName))
				c.done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.stack.Count > 0 && c.root == routine))
				c.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal int resumeFrame;
		internal Coroutine waitFor;
		internal bool done;

		// Runs until the next yield: null or a number waits a frame, WaitForSeconds waits its time,
		// a Coroutine waits for its end, an IEnumerator runs nested.
		internal bool Ready { get { return Engine.frameCount >= resumeFrame && Time.time >= resumeAt && (waitFor == null || waitFor.done); } }

		internal void Step()
		{
			while (!done)
			{
				bool more;
				try
				{
					more = stack.Peek().MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					stack.Clear();
				}
				if (done)
					return;
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				var current = stack.Peek().Current;
				resumeFrame = Engine.frameCount + 1;
				resumeAt = 0;
				waitFor = null;
				if (current is WaitForSeconds wait)
					resumeAt = Time.time + wait.seconds - 0.0001f;
				else if (current is Coroutine other)
					waitFor = other;
				else if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
