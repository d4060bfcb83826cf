// Stand-in only (no Unity name): the host's part of the Unity engine. It runs the frame loop,
// the script messages in Unity's order, coroutines, deferred destruction, scene loading from
// registered builders, contacts between objects as the physics would report them, key presses and the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public enum Phase { Enter, Stay, Exit }

	public static class Host
	{
		public const string DontDestroyScene = "DontDestroyOnLoad";
		public const float FrameTime = 1f / 60f;

		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly List<KeyValuePair<float, Object>> s_destroyLater = new List<KeyValuePair<float, Object>>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		private static int s_suspended;
		private static float s_fixedAccumulator;

		/// <summary>The scene that new objects belong to: the one being built, else the last loaded.</summary>
		public static string CurrentScene { get; private set; } = "";
		public static int Frame { get; private set; }

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>Every live object in the scenes (not prefab templates), active or not.</summary>
		public static IEnumerable<GameObject> Objects { get { return GameObject.AllInScene; } }

		internal static void LoadScene(string name, bool additive)
		{
			if (!s_scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered with the host.");
			if (!additive)
				foreach (GameObject g in GameObject.AllInScene)
					if (g.transform.parent == null && g.m_scene != DontDestroyScene) Object.Destroy(g);
			CurrentScene = name;
			Deferred(build);
		}

		internal static void UnloadScene(string name)
		{
			foreach (GameObject g in GameObject.AllInScene)
				if (g.transform.parent == null && g.m_scene == name) Object.Destroy(g);
		}

		/// <summary>Builds objects without waking them; once built, the active ones get Awake and OnEnable.</summary>
		public static void Deferred(Action build)
		{
			s_suspended++;
			try { build(); }
			finally { s_suspended--; }
			Sweep();
		}

		/// <summary>Creates a prefab: a template object outside the scene that Instantiate clones as an active object.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject g = null;
			s_suspended++;
			try { g = new GameObject(name, components); g.m_template = true; }
			finally { s_suspended--; }
			return g;
		}
		/// <summary>Turns an object built in the scene into a template, out of the scene.</summary>
		public static GameObject MakePrefab(GameObject g)
		{
			g.transform.Detach();
			g.m_template = true;
			return g;
		}

		internal static void ChangeActivation(GameObject g, Action change) { change(); Sweep(); }
		internal static void EnabledChanged(MonoBehaviour mb, bool value) { Sweep(); }

		/// <summary>Brings every script's Awake/OnEnable/OnDisable in line with its object's and its own state.</summary>
		internal static void Sweep()
		{
			if (s_suspended > 0) return;
			foreach (GameObject g in GameObject.s_all.ToList())
			{
				if (g.m_destroyed) continue;
				foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.m_destroyed) continue;
					bool active = g.activeInHierarchy;
					if (active && !mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake"); }
					bool on = active && mb.enabled && !mb.m_destroyed && g.activeInHierarchy;
					if (on && !mb.m_onEnabled) { mb.m_onEnabled = true; Send(mb, "OnEnable"); }
					else if (!on && mb.m_onEnabled)
					{
						mb.m_onEnabled = false;
						Send(mb, "OnDisable");
						if (!g.activeInHierarchy) StopAllCoroutines(mb);
					}
				}
			}
		}

		private static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject g in GameObject.s_all.ToList())
			{
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
					if (!mb.m_destroyed && mb.m_onEnabled && mb.enabled) yield return mb;
			}
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Running())
					if (!mb.m_started && mb.isActiveAndEnabled) { mb.m_started = true; any = true; Send(mb, "Start"); }
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.m_started && mb.isActiveAndEnabled) Send(mb, message);
		}

		/// <summary>One frame: Start, fixed steps, Update, coroutines, LateUpdate, end-of-frame destruction.</summary>
		public static void Step(float dt = FrameTime)
		{
			Frame++;
			Time.frameCount = Frame;
			Input.BeginFrame();
			RunStarts();
			float scaled = dt * Time.timeScale;
			s_fixedAccumulator += scaled;
			while (Time.timeScale > 0f && s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = scaled;
			Time.time += scaled;
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Steps frames until the given loop seconds (unscaled) have passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameTime - 1e-3f);
			for (int i = 0; i < frames; i++) Step();
		}

		private static void EndOfFrame()
		{
			foreach (KeyValuePair<float, Object> later in s_destroyLater.ToList())
				if (Time.time >= later.Key) { s_destroyLater.Remove(later); Object.Destroy(later.Value); }
			while (s_destroyQueue.Count > 0)
			{
				List<Object> batch = s_destroyQueue.ToList();
				s_destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void QueueDestroy(Object o) { s_destroyQueue.Add(o); }
		internal static void DestroyLater(Object o, float t) { s_destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

		private static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(g.transform, tree);
				foreach (GameObject x in tree)
					foreach (MonoBehaviour mb in x.m_components.OfType<MonoBehaviour>())
						if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable"); }
				foreach (GameObject x in tree)
					foreach (Component c in x.m_components.ToList()) DestroyComponent(c);
				foreach (GameObject x in tree) { x.m_destroyed = true; GameObject.s_all.Remove(x); }
				g.transform.Detach();
			}
			else if (o is Component c) { if (c is MonoBehaviour mb && mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable"); } DestroyComponent(c); c.gameObject.m_components.Remove(c); }
			else o.m_destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopAllCoroutines(mb);
				if (mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		private static void CollectTree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.m_children) CollectTree(child, into);
		}

		// ----- messages -----

		/// <summary>Calls a message by name on the most-derived declaration, private ones too, as Unity does.</summary>
		public static object Send(Component target, string message, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), message, args.Length);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		private static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (s_methods.TryGetValue((type, name + argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsGenericMethod && (x.GetParameters().Length == argCount || x.GetParameters().Length == 0)).ToArray();
				found = ms.FirstOrDefault(x => x.GetParameters().Length == argCount) ?? ms.FirstOrDefault();
				if (found != null) break;
			}
			s_methods[(type, name + argCount)] = found;
			return found;
		}

		private static void SendToObject(GameObject g, string message, object arg)
		{
			if (!g || !g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
				if (!mb.m_destroyed && mb.m_awoken) Send(mb, message, arg);
		}

		/// <summary>The objects whose scripts hear about a collider's contact: its own and its rigidbody's.</summary>
		private static IEnumerable<GameObject> Listeners(GameObject g)
		{
			yield return g;
			Rigidbody2D body = g.GetComponentInParent<Rigidbody2D>();
			if (body != null && body.gameObject != g) yield return body.gameObject;
		}

		// ----- contacts, as the physics would report them -----

		/// <summary>A trigger contact between two objects: OnTriggerEnter2D/Stay2D/Exit2D on the scripts of both sides.</summary>
		public static void Trigger(GameObject a, GameObject b, Phase phase = Phase.Enter)
		{
			string message = "OnTrigger" + phase + "2D";
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			foreach (GameObject g in Listeners(a).ToList()) SendToObject(g, message, cb);
			foreach (GameObject g in Listeners(b).ToList()) SendToObject(g, message, ca);
		}

		/// <summary>A collision between two objects: OnCollisionEnter2D/Exit2D on both sides. The relative
		/// velocity is the given one, else the difference of the bodies' velocities.</summary>
		public static void Collide(GameObject a, GameObject b, Phase phase = Phase.Enter, Vector2? relativeVelocity = null)
		{
			string message = "OnCollision" + phase + "2D";
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			Vector2 va = Velocity(a), vb = Velocity(b);
			Vector2 rv = relativeVelocity ?? (va - vb);
			foreach (GameObject g in Listeners(a).ToList()) SendToObject(g, message, new Collision2D(cb, ca, rv));
			foreach (GameObject g in Listeners(b).ToList()) SendToObject(g, message, new Collision2D(ca, cb, rv));
		}
		private static Vector2 Velocity(GameObject g)
		{
			Rigidbody2D body = g.GetComponentInParent<Rigidbody2D>();
			return body != null ? body.velocity : Vector2.zero;
		}

		/// <summary>A particle of a system hitting an object: OnParticleCollision on both sides, the event queued on the system.</summary>
		public static void ParticleHit(ParticleSystem system, GameObject other, Vector3 intersection)
		{
			system.AddCollisionEvent(other, intersection);
			SendToObject(system.gameObject, "OnParticleCollision", other);
			SendToObject(other, "OnParticleCollision", system.gameObject);
		}

		// ----- input, randomness, quitting -----

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void Type(string text) { Input.TypeText(text); }
		/// <summary>Moves the mouse to a screen pixel and presses (true) or releases (false) its left button, or neither (null).</summary>
		public static void Pointer(Vector3 screen, bool? pressed = null) { Input.SetMouse(screen, pressed); }
		public static void Seed(int seed) { UnityEngine.Random.InitState(seed); }

		/// <summary>What Unity does when the player quits: OnApplicationQuit on every script, then PlayerPrefs saved.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Running().ToList()) Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Forgets every object, coroutine, scene builder and the in-memory PlayerPrefs (tests start from here).</summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.s_all) { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; }
			GameObject.s_all.Clear();
			s_scenes.Clear();
			s_destroyQueue.Clear();
			s_destroyLater.Clear();
			s_coroutines.Clear();
			s_fixedAccumulator = 0f;
			Frame = 0;
			CurrentScene = "";
			Time.Reset();
			Input.EndFrame();
			Input.SetMouse(Vector3.zero, null);
			Physics2D.ResetLayerCollisions();
			Store.Reset();
			PlayerPrefs.Forget();
		}

		private static Dictionary<FieldInfo, object> s_initialStatics;

		/// <summary>Puts the static fields of an assembly's types back to their values at the first call,
		/// as a new process would have them (the game keeps singletons, counters and flags in statics).</summary>
		public static void ResetStatics(Assembly assembly)
		{
			if (s_initialStatics == null)
			{
				s_initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type t in assembly.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) s_initialStatics[f] = Copy(f.GetValue(null));
				}
				return;
			}
			foreach (KeyValuePair<FieldInfo, object> kv in s_initialStatics)
			{
				if (!kv.Key.IsInitOnly) { kv.Key.SetValue(null, Copy(kv.Value)); continue; }
				object current = kv.Key.GetValue(null);
				if (current is Array a) Array.Copy((Array)kv.Value, a, a.Length);
				else if (current is IList list) { list.Clear(); foreach (object o in (IList)kv.Value) list.Add(o); }
				else if (current is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in (IDictionary)kv.Value) d.Add(e.Key, e.Value); }
			}
		}

		private static object Copy(object value)
		{
			if (value is Array a) return a.Clone();
			if ((value is IList || value is IDictionary) && value.GetType().IsGenericType)
				return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		// ----- coroutines -----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_parent = parent };
			if (parent != null) parent.m_child = c;
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		private static void Advance(Coroutine c)
		{
			if (c.m_done) return;
			bool more = c.m_routine.MoveNext();
			if (c.m_done) return;
			if (!more) { Finish(c); return; }
			object y = c.m_routine.Current;
			c.m_yieldFrame = Frame;
			c.m_wait = y;
			if (y is WaitForSeconds w) c.m_resumeAt = Time.time + w.m_seconds;
			else if (y is IEnumerator nested) c.m_wait = StartCoroutine(c.m_owner, nested, c);
		}

		private static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
		}

		private static bool CanResume(Coroutine c)
		{
			if (c.m_done) return false;
			if (c.m_wait is Coroutine other) return other.m_done;
			return c.m_yieldFrame < Frame && (!(c.m_wait is WaitForSeconds) || Time.time >= c.m_resumeAt);
		}

		private static void RunCoroutines()
		{
			bool progress = true;
			while (progress)
			{
				progress = false;
				foreach (Coroutine c in s_coroutines.ToList())
				{
					if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { Stop(c); continue; }
					if (CanResume(c)) { progress = true; Advance(c); }
				}
			}
		}

		private static void Stop(Coroutine c)
		{
			if (c == null || c.m_done) return;
			Finish(c);
			if (c.m_wait is Coroutine child && child.m_parent == c) Stop(child);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_coroutines.Where(x => x.m_owner == owner && x.m_routine == routine).ToList()) Stop(c);
		}
		internal static void StopCoroutine(Coroutine c) { Stop(c); }
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.Where(x => ReferenceEquals(x.m_owner, owner)).ToList()) Stop(c);
		}
	}
}
