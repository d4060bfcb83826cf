using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the scene builders use to lay out objects, children and components.</summary>
public static class Kit
{
	/// <summary>A new object under parent (null for a root), with the given components.</summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	/// <summary>A UI object (RectTransform) under parent.</summary>
	public static GameObject Ui(string name, GameObject parent, params Type[] components)
	{
		Type[] all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		return Obj(name, parent, all);
	}

	/// <summary>A UI object with a Text.</summary>
	public static Text Label(string name, GameObject parent)
	{
		return Ui(name, parent, typeof(Text)).GetComponent<Text>();
	}

	/// <summary>Finds or creates each object along a path below parent ("a/b/c") and returns the last.</summary>
	public static GameObject Path(GameObject parent, string path, bool ui = false)
	{
		GameObject g = parent;
		foreach (string part in path.Split('/'))
		{
			Transform found = g.transform.Find(part);
			g = found != null ? found.gameObject : (ui ? Ui(part, g) : Obj(part, g));
		}
		return g;
	}

	/// <summary>Adds a component to the object at path below parent, creating the path as needed.</summary>
	public static T Add<T>(GameObject parent, string path) where T : Component
	{
		return Path(parent, path).AddComponent<T>();
	}

	/// <summary>A prefab: a template object outside the scene, built by build, that Instantiate clones.</summary>
	public static GameObject Prefab(string name, Action<GameObject> build, params Type[] components)
	{
		GameObject g = Host.Prefab(name, components);
		Host.Deferred(() => build(g));
		return g;
	}
}

public static class Fields
{
	/// <summary>Sets a field the Inspector would set, private [SerializeField] ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException("no field " + field + " on " + target.GetType().Name);
	}
}
