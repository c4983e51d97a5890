// Stand-in for the engine's player loop. The host (the example, the tests) calls Engine.Frame to
// advance one frame, registers Engine.SceneLoader to build a scene when a level is loaded, and may
// Reset between runs. Everything here is what the engine does between the scripts' calls: the
// registry of live objects, messages, coroutines, destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// Builds the objects of the named scene; called by a level load.
		public static Action<string> SceneLoader;
		/// The build's scene list; a level's index for OnLevelWasLoaded is its place here.
		public static readonly List<string> Levels = new List<string>();
		/// Scripts' exceptions are logged, as the engine does; a host may ask to have them thrown.
		public static bool ThrowExceptions;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<GameObject> building;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// Drops every object and pending work, and sets the clock, input, prefs and settings back.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); destroys.Clear(); loads.Clear();
			Time.Reset();
			Random.seed = 0;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Debug.Logged.Clear();
		}

		public static IList<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		/// Advances one frame of the given length in seconds.
		public static void Frame(float deltaTime = 1f / 60f)
		{
			// No FixedUpdate or OnGUI is sent and no physics step runs here, while Unity calls
			// FixedUpdate on its fixed timestep alongside each frame's Update.
			Time.Advance(deltaTime);
			Input.BeginFrame();
			AudioSource.AdvanceAll(deltaTime);
			RunStarts();
			foreach (Component c in Behaviours())
			{
				if (!c.live || c.destroyed) continue;
				if (!c.started) Start(c);
				if (c.live && !c.destroyed) Send(c, "Update");
			}
			RunCoroutines(false);
			foreach (Component c in Behaviours()) if (c.started && c.live) Send(c, "LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
			Input.EndFrame();
		}

		/// Runs frames for the given time.
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
		}

		/// The application is sent to the background (true) or back (false).
		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building != null) building.Add(go);
		}

		/// Builds a scene as a load does: every object and its inspector values are in place before
		/// any of them is sent Awake and OnEnable.
		public static void Build(Action build)
		{
			if (building != null) { build(); return; }
			building = new List<GameObject>();
			try { build(); }
			finally
			{
				List<GameObject> built = building;
				building = null;
				foreach (GameObject go in built) if (!go.destroyed) Refresh(go);
			}
		}

		/// Makes an object that stands for an asset, as a prefab held by an inspector field: it is not
		/// in the scene (no messages, not found, kept across loads) until Instantiate copies it.
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name, true);
			go.asset = true;
			go.keepOnLoad = true;
			return go;
		}

		static List<Component> Behaviours()
		{
			var all = new List<Component>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed) all.AddRange(go.components.Where(c => c is MonoBehaviour));
			return all;
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (Component c in Behaviours()) if (c.live && !c.destroyed) Send(c, message, args);
		}

		internal static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methods.TryGetValue(type, out cache)) methods[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (cache.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return cache[name] = m;
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			object[] call = m.GetParameters().Length == 0 ? null : args.Take(m.GetParameters().Length).ToArray();
			if (call != null && call.Length < m.GetParameters().Length) return null;
			try
			{
				object result = m.Invoke(c, call);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException);
				return null;
			}
		}

		internal static void Fail(Exception e)
		{
			if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Debug.LogException(e);
		}

		/// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Refresh(Component c)
		{
			if (building != null || c.destroyed || c.go == null) return;
			bool activeObject = c.go.activeInHierarchy;
			if (activeObject && !c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			bool shouldLive = activeObject && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled);
			if (shouldLive && !c.live)
			{
				c.live = true;
				Send(c, "OnEnable");
			}
			else if (!shouldLive && c.live)
			{
				c.live = false;
				Send(c, "OnDisable");
			}
			if (!activeObject) coroutines.RemoveAll(r => r.owner == c);
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToList()) Refresh(c);
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		static void Start(Component c)
		{
			c.started = true;
			Send(c, "Start");
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = Behaviours().Where(c => !c.started && c.live).ToList();
				if (pending.Count == 0) return;
				foreach (Component c in pending) if (!c.started && c.live && !c.destroyed) Start(c);
			}
		}

		internal static Component Construct(GameObject go, Type type)
		{
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			c.go = go;
			go.components.Add(c);
			return c;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.Where(r => r.owner == owner && (methodName == null || r.routine.GetType().Name.Contains("<" + methodName + ">"))).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		internal static IEnumerator InvokeLater(MonoBehaviour owner, string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(owner, methodName);
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					Finish(co);
					return;
				}
			}
			catch (Exception e)
			{
				Finish(co);
				Fail(e);
				return;
			}
			co.waitingOn = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			var wait = co.waitingOn as WaitForSeconds;
			if (wait != null) co.resumeAt = Time.time + wait.seconds;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return Time.frameCount > co.yieldFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && coroutines.Contains(co) && !co.owner.destroyed && Ready(co, endOfFrame)) Step(co);
		}

		// ---- destroy

		internal static void Destroy(Object o, float delay)
		{
			if (!ReferenceEquals(o, null)) destroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (var d in destroys.ToList())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			var go = o as GameObject;
			var component = o as Component;
			if (go != null) DestroyObjects(new[] { go });
			else if (component != null)
			{
				Unload(component);
				component.destroyed = true;
				component.go.components.Remove(component);
			}
			else o.destroyed = true;
		}

		// Every object below the roots hears OnDisable and OnDestroy before any of them is gone.
		static void DestroyObjects(IEnumerable<GameObject> roots)
		{
			var doomed = new List<GameObject>();
			foreach (GameObject root in roots) Collect(root, doomed);
			foreach (GameObject go in doomed) foreach (Component c in go.components.ToList()) Unload(c);
			foreach (GameObject go in doomed)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			foreach (GameObject root in roots)
				if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			if (go.destroyed || all.Contains(go)) return;
			all.Add(go);
			foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, all);
		}

		static void Unload(Component c)
		{
			if (c.destroyed) return;
			if (c.live)
			{
				c.live = false;
				Send(c, "OnDisable");
			}
			if (c.awoken)
			{
				c.awoken = false;
				Send(c, "OnDestroy");
			}
			coroutines.RemoveAll(r => r.owner == c);
		}

		internal static void KeepOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- level loads

		internal static AsyncOperation LoadLevel(string name)
		{
			var op = new AsyncOperation(name);
			loads.Add(op);
			return op;
		}

		static void RunLoads()
		{
			foreach (AsyncOperation op in loads.ToList())
			{
				if (!op.allowSceneActivation) continue;
				loads.Remove(op);
				DestroyObjects(objects.Where(go => !go.destroyed && go.transform.parent == null && !go.keepOnLoad).ToList());
				Application.loadedLevelName = op.level;
				// A name not yet in Levels is appended, so any name loads, while Unity refuses to
				// load a level that is not in the build settings and logs an error.
				if (!Levels.Contains(op.level)) Levels.Add(op.level);
				Application.loadedLevel = Levels.IndexOf(op.level);
				if (SceneLoader != null) Build(() => SceneLoader(op.level));
				op.isDone = true;
				SendToAll("OnLevelWasLoaded", Application.loadedLevel);
			}
		}

		// ---- instantiate

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
			{
				var from = pair.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			Refresh(copy);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, true);
			copy.active = source.active;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) copy.transform.SetParentLocalQuiet(parent);
			else copy.transform.SetParentLocalQuiet(null);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = Construct(copy, c.GetType());
				if (c is Behaviour) ((Behaviour)cc).enabledQuiet = ((Behaviour)c).enabled;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					object value = f.GetValue(from);
					if (!engineType && !Serialized(f.FieldType)) continue;
					f.SetValue(to, Remap(value, map));
				}
			}
			to.OnCopied();
		}

		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Any value type passes, and so does any type marked Serializable, such as Dictionary.
			// Unity skips custom structs without that attribute and never serializes dictionaries,
			// so these fields carry over here but come back at their defaults in a Unity clone.
			return t.IsValueType || t.IsSerializable;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// A value that is not an engine object, an array or a generic list is returned as it
			// is. A field holding a serializable class instance therefore ends up shared by the
			// original and the copy, while Unity's Instantiate gives the copy its own instance.
			return value;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal int yieldFrame;
		internal float resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal readonly string level;
		internal AsyncOperation(string level) { this.level = level; allowSceneActivation = true; }
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress reads 0.9 until the load finishes and then jumps to 1. In Unity it climbs as
		/// the load proceeds and holds at 0.9 only while allowSceneActivation is false.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
		public bool allowSceneActivation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
