// Stands in for the Unity engine: objects, components, the lifecycle of scripts, coroutines and
// the frame loop. A plain stand-in that lets the scripts in src/ run; the host (example/) builds
// the scenes and drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here: any other Object, such as a component, fails
			// the cast and throws, whereas Unity clones the component's whole GameObject and
			// returns the copied component.
			return Engine.Instantiate((GameObject)original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			// Only whole GameObjects are destroyed here: passing a component throws on the cast,
			// whereas Unity removes just that component and leaves its GameObject in place.
			Engine.Destroy((GameObject)obj);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : class
		{
			return _gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopRoutine(routine);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A child keeps its local position, so it moves with its parent.</summary>
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				// Setting a parent keeps localPosition, so the child's world position shifts to
				// follow the new parent; Unity's parent setter keeps the world position and
				// recomputes the local one instead.
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Only the parent's position is added here, so a parent's rotation and scale never
			// move or stretch the child's offset, while Unity applies both to the local position;
			// rotation is likewise a plain field that takes nothing from the parent.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, destroyed, active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { _gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Activating runs Awake only on scripts that were never awoken, and deactivating only
			// stops coroutines; no OnEnable or OnDisable is called here, unlike Unity, which calls
			// them on each activation change.
			if (value) Engine.Awaken(this);
			else Engine.StopInactiveRoutines();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { _gameObject = this };
			components.Add(component);
			Engine.Awaken(this);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components)
			{
				if (c is T t) return t;
			}
			return null;
		}
	}

	/// <summary>
	/// The engine's side of the frame loop. Scripts' private Awake, Start, Update and OnDestroy are
	/// found by name, as the engine does; an exception in a script is printed and the frame goes on.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60;
		public static Action<string> Output = Console.WriteLine;
		public static int frameCount;
		public static string scene;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static AsyncOperation loading;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<GameObject> toDestroy = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double wake;
			public bool dead;
		}

		internal static double now { get { return frameCount / 60.0; } }

		public static void Print(string line)
		{
			Output(string.Format(CultureInfo.InvariantCulture, "{0,7:0.000} {1}", now, line));
		}

		/// <summary>The objects of the running scene that are active, for the host to show.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(o => o.activeInHierarchy && !o.destroyed).ToList(); }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Ends the scene that runs and builds the one registered under name (empty if none).</summary>
		public static void LoadScene(string name)
		{
			foreach (var o in objects.ToList())
			{
				if (o.transform.parent == null) DestroyNow(o, false);
			}
			objects.Clear();
			routines.Clear();
			toDestroy.Clear();
			loading = null;
			scene = name;
			Action build;
			building++;
			try { if (scenes.TryGetValue(name, out build)) build(); }
			finally { building--; }
			Print("scene " + name);
			foreach (var o in objects.ToList())
			{
				if (o.transform.parent == null) Awaken(o);
			}
		}

		/// <summary>Takes an object and its children out of the scene: a prefab never runs.</summary>
		public static GameObject Prefab(GameObject original)
		{
			foreach (var o in Tree(original))
			{
				o.prefab = true;
				objects.Remove(o);
			}
			return original;
		}

		/// <summary>One frame: Start, Update, coroutines, animators, the scene load, then Destroy.</summary>
		public static void Frame()
		{
			frameCount++;
			foreach (var b in Behaviours())
			{
				if (b.awoken && !b.started && b.enabled && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (var b in Behaviours())
			{
				if (b.started && b.enabled && Alive(b)) Call(b, "Update");
			}
			foreach (var r in routines.ToList())
			{
				if (r.dead) continue;
				if (!Alive(r.owner)) r.dead = true;
				else if (frameCount >= r.frame && now >= r.wake - 1e-6) Step(r);
			}
			routines.RemoveAll(r => r.dead);
			foreach (var o in objects.ToList())
			{
				var animator = o.GetComponent<Animator>();
				if (animator != null && animator.enabled && !o.destroyed && o.activeInHierarchy) animator.Advance(FrameTime);
			}
			foreach (var o in toDestroy.ToList()) DestroyNow(o, true);
			toDestroy.Clear();
			if (loading != null && loading.Tick()) LoadScene(loading.scene);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Alive(MonoBehaviour b)
		{
			return !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
		}

		static IEnumerable<GameObject> Tree(GameObject o)
		{
			var all = new List<GameObject> { o };
			foreach (var child in o.transform.children.ToList()) all.AddRange(Tree(child.gameObject));
			return all;
		}

		internal static void Awaken(GameObject root)
		{
			if (building > 0 || root.prefab || root.destroyed || !root.activeInHierarchy) return;
			foreach (var o in Tree(root))
			{
				if (!o.activeInHierarchy) continue;
				foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
				{
					if (b.awoken) continue;
					b.awoken = true;
					Call(b, "Awake");
				}
			}
		}

		/// <summary>Calls a method with no arguments by name, private ones and base classes' included.</summary>
		internal static void Call(object target, string name)
		{
			MethodInfo method;
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out method))
			{
				for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = method;
			}
			if (method != null) Run(() => method.Invoke(target, null));
		}

		internal static void SendMessage(GameObject o, string name)
		{
			foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Call(b, name);
		}

		static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Print("exception " + inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n')[0].Trim());
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more = false;
			Run(() => more = r.body.MoveNext());
			if (r.dead) return;
			if (!more)
			{
				r.dead = true;
				return;
			}
			var wait = r.body.Current as WaitForSeconds;
			r.frame = frameCount + 1;
			r.wake = wait == null ? 0 : now + wait.seconds;
		}

		internal static void StopRoutine(IEnumerator body)
		{
			foreach (var r in routines)
			{
				if (r.body == body) r.dead = true;
			}
		}

		internal static void StopInactiveRoutines()
		{
			foreach (var r in routines)
			{
				if (!Alive(r.owner)) r.dead = true;
			}
		}

		internal static void Destroy(GameObject o)
		{
			if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void DestroyNow(GameObject root, bool print)
		{
			if (root.destroyed) return;
			foreach (var o in Tree(root))
			{
				o.destroyed = true;
				foreach (var b in o.components.OfType<MonoBehaviour>())
				{
					if (b.awoken) Call(b, "OnDestroy");
				}
			}
			StopInactiveRoutines();
			objects.RemoveAll(o => o.destroyed);
			root.transform.parent = null;
			if (print) Print("destroy " + root.name);
		}

		/// <summary>
		/// A fresh copy of the object and its children. References into the original point at the
		/// copy; only public and [SerializeField] fields of scripts are copied, as the engine does.
		/// </summary>
		internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>();
			var copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			Print("instantiate " + copy.name);
			Awaken(copy);
			return copy;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
		{
			var c = new GameObject(o.name) { tag = o.tag, active = o.active };
			c.transform.parent = parent;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localScale = o.transform.localScale;
			c.transform.rotation = o.transform.rotation;
			map[o] = c;
			map[o.transform] = c.transform;
			foreach (var component in o.components)
			{
				if (component is Transform) continue;
				var n = (Component)Activator.CreateInstance(component.GetType(), true);
				n._gameObject = c;
				c.components.Add(n);
				map[component] = n;
			}
			foreach (var child in o.transform.children) Copy(child.gameObject, c.transform, map);
			return c;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null && !array.GetType().GetElementType().IsValueType)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>The host's input: the mouse at a world point, pressed or released on the next frame.</summary>
		public static void Touch(Vector2 worldPoint, bool press, bool release)
		{
			if (Camera.main != null) Input.mousePosition = Camera.main.WorldToScreenPoint(worldPoint);
			Input.downFrame = press ? frameCount + 1 : -1;
			Input.upFrame = release ? frameCount + 1 : -1;
			Frame();
		}

		/// <summary>Starts over: no scene, game time 0, prefs in memory, a silent microphone.</summary>
		public static void Reset()
		{
			LoadScene("");
			frameCount = 0;
			Input.downFrame = Input.upFrame = -1;
			PlayerPrefs.Use(null);
			Microphone.Hear(null);
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
		}
	}
}
