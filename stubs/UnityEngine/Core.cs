// Stands in for Unity's core object model: Object (with Unity's null rule, Instantiate, Destroy),
// GameObject, Component, Behaviour, MonoBehaviour and coroutines. The frame loop is StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model. An Object counts as false and equals null once its destroyed
	/// flag is set, and Destroy hands the object to the host to destroy later. A GameObject keeps
	/// its Transform at index 0 of its component list. Instantiate copies a whole hierarchy and
	/// points references into it at the clones.
	/// </summary>
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;
		internal bool m_destroyPending;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return Cloner.Clone(original, null, false, default, default); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Cloner.Clone(original, parent, false, default, default); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Cloner.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Cloner.Clone(original, parent, true, position, rotation); }

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj || obj.m_destroyPending) return;
			if (t > 0f) { Host.DestroyLater(obj, t); return; }
			obj.m_destroyPending = true;
			Host.QueueDestroy(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_scene = Host.DontDestroyScene;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_template;
		internal string m_scene;
		private Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_scene = Host.CurrentScene;
			m_transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			s_all.Add(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		internal void SetTransform(Transform t) { m_transform = t; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_template && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return tag == t; }

		/// <summary>Every live object that is not a prefab template, active or not.</summary>
		internal static IEnumerable<GameObject> AllInScene
		{
			get { return s_all.Where(g => !g.m_destroyed && !g.IsTemplatePart()).ToList(); }
		}
		internal bool IsTemplatePart()
		{
			for (Transform t = m_transform; t != null; t = t.parent) if (t.gameObject.m_template) return true;
			return false;
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			Host.ChangeActivation(this, () => m_activeSelf = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Host.Sweep();
			return c;
		}

		public T GetComponent<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_transform.GetComponentInParent<T>(); }

		/// <summary>The first active object of that name; a name with '/' is a path from an object down.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in s_all)
			{
				if (g.m_destroyed || g.name != parts[0] || !g.activeInHierarchy) continue;
				if (name.StartsWith("/") && g.transform.parent != null) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return s_all.FirstOrDefault(g => !g.m_destroyed && g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string t) { return m_gameObject.tag == t; }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.m_children.ToList()) Collect(child, includeInactive, found);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		/// <summary>Called on a stand-in component's clone (made by MemberwiseClone) to give it its own collections.</summary>
		protected internal virtual void OnCloned() { }
		internal Component CloneRaw() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy) Host.EnabledChanged(mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(routine); }
		public void StopAllCoroutines() { Host.StopAllCoroutines(this); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal Coroutine m_parent, m_child;
		internal bool m_done;
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_yieldFrame;
		internal Coroutine() { }
	}

	/// <summary>Builds clones as Unity's Instantiate does: the whole hierarchy with its components,
	/// references into the cloned hierarchy pointing at the clones.</summary>
	internal static class Cloner
	{
		internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				copy.m_destroyPending = false;
				return (T)copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = null;
			Host.Deferred(() =>
			{
				root = CopyHierarchy(source, map);
				root.name = source.name + "(Clone)";
				root.m_template = false;
				root.m_scene = Host.CurrentScene;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Value is Component c && !(c is Transform)) Remap(pair.Key, c, map);
				Transform rt = root.transform;
				if (placed) { rt.SetParent(parent, true); rt.position = position; rt.rotation = rotation; }
				else rt.SetParent(parent, false);
			});
			return original is GameObject ? (T)(Object)root : (T)map[original];
		}

		private static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.m_template = src.m_template;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform st = src.transform;
			Transform t = go.transform;
			if (st is RectTransform srt)
			{
				RectTransform rt = new RectTransform();
				rt.m_gameObject = go;
				go.m_components[0] = rt;
				go.SetTransform(rt);
				rt.CopyRect(srt);
				t = rt;
			}
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy;
				if (c.GetType().Assembly == typeof(Object).Assembly) { copy = c.CloneRaw(); copy.OnCloned(); }
				else copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				copy.m_destroyed = copy.m_destroyPending = false;
				if (copy is MonoBehaviour mb) { mb.m_awoken = mb.m_started = mb.m_onEnabled = false; }
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_children)
			{
				if (child.gameObject.m_destroyed) continue;
				GameObject cg = CopyHierarchy(child.gameObject, map);
				cg.m_template = false;
				cg.transform.m_parent = t;
				t.m_children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>Script fields are copied as Unity serializes them (public or [SerializeField]);
		/// the stand-in's own components were copied whole. Object references into the hierarchy are remapped.</summary>
		private static void Remap(Object source, Component copy, Dictionary<Object, Object> map)
		{
			bool script = copy.GetType().Assembly != typeof(Object).Assembly;
			for (Type type = copy.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "m_gameObject") continue;
					// For scripts, Behaviour's private enabled flag is skipped like any
					// unserialized private field, so the clone of a disabled script starts
					// enabled, whereas Unity's Instantiate keeps each component's enabled state.
					if (script && !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					f.SetValue(copy, Copy(f.GetValue(source), map, script));
				}
			}
		}

		private static object Copy(object value, Dictionary<Object, Object> map, bool deep)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (!deep || value == null) return value;
			if (value is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, deep), i);
				return na;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) nl.Add(Copy(item, map, deep));
				return nl;
			}
			Type t = value.GetType();
			if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, Copy(f.GetValue(value), map, deep));
				return n;
			}
			return value;
		}
	}
}
