/*
 * Runs the game without a player by reading a script of commands. Main chooses the input, calls
 * Start to reset the host and the game's static state, register the scenes and load the first one,
 * and then passes each line to Run. Run splits the line into words and either calls Host or uses
 * the reflection helpers. Obj and Comp turn paths into objects and components, Invoke, Get and
 * SetMember reach members, Convert parses arguments, and Show formats results. The first failing
 * command ends the run with exit code 1, while "quit" or the end of input ends it with 0.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's (Unity's) part. It registers the scenes, loads "video_permission" as
/// Unity would, then reads commands, one a line, from a file or standard input, acting as the
/// player and the physics would.
/// </summary>
public static class Program
{
	public const string Help = @"commands (one a line; # starts a comment):
  wait <seconds>                         run the game loop for that long
  step [frames]                          run single frames
  call <path> <Component> <Method> [args]  call a method, public or not (a button's or animation event's wiring)
  get <path> <Component> <member>        print a field, property or no-argument method's value
  set <path> <Component> <field> <value> set a field or property
  text <path>                            print the Text shown at path
  active <path>                          print whether the object at path is active
  show <path> on|off                     show or hide the object at path (a button wired to SetActive)
  move <path> <x> <y>                    move an object (world position)
  velocity <path> <x> <y>                set the Rigidbody2D velocity of an object
  trigger <pathA> <pathB> [enter|stay|exit]    deliver a trigger contact
  collide <pathA> <pathB> [enter|exit]         deliver a collision (relative velocity from the bodies)
  key <KeyCode>                          press a key for the next frame
  pointer down|move|up <x> <y>           move the mouse to a point of the room (world), press/release its button, run one frame
  state                                  print Game.state
  quit                                   quit as the player would (OnApplicationQuit, PlayerPrefs saved)
  restart                                quit, then start again from the saved data
paths: an object's name, then its children's names, separated by '/' (Canvas/BaseGUI_holder/BaseGUI_mobile/money);
a path with spaces goes in double quotes (""Main Camera"")";

	public static int Main(string[] args)
	{
		// With no argument, or with "-", commands come from standard input.
		TextReader input = args.Length > 0 && args[0] != "-" ? new StreamReader(args[0]) : Console.In;
		Start();
		string line;
		int number = 0;
		// The counter includes blank and comment lines, so an error reports the line's true
		// position in the file.
		while ((line = input.ReadLine()) != null)
		{
			number++;
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try
			{
				string result = Run(line);
				if (result != null) Console.WriteLine(result);
				// Lines after "quit" are never read; "restart" keeps going with the same input.
				if (line == "quit") return 0;
			}
			catch (Exception e)
			{
				// GetBaseException reports the innermost cause rather than a wrapper.
				Console.WriteLine("error at line " + number + ": " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
				// The full stack trace is printed only when the variable exists, whatever its
				// value.
				if (Environment.GetEnvironmentVariable("STANDIN_TRACE") != null) Console.WriteLine(e);
				return 1;
			}
		}
		return 0;
	}

	/// <summary>What Unity does at launch: the scenes are known and the first one loads.</summary>
	public static void Start()
	{
		// Resetting the host and the static fields of the game's assembly before registering lets
		// "restart" begin like a new launch.
		Host.Reset();
		Host.ResetStatics(typeof(Game).Assembly);
		Scenes.Register();
		SceneManager.LoadScene("video_permission");
	}

	/// <summary>Runs one command and returns what it prints, or null.</summary>
	public static string Run(string line)
	{
		// Words are split at spaces; a name with spaces is written in double quotes.
		string[] a = System.Text.RegularExpressions.Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		// A command with too few words fails on the array index, and the error is reported like
		// any other.
		switch (a[0])
		{
			case "help": return Help;
			case "wait": Host.Run(F(a[1])); return null;
			case "step": for (int i = 0; i < (a.Length > 1 ? int.Parse(a[1]) : 1); i++) Host.Step(); return null;
			case "call": return Show(Invoke(Comp(a[1], a[2]), a[3], a.Skip(4).ToArray()));
			case "get": return Show(Get(Comp(a[1], a[2]), a[3]));
			case "set": SetMember(Comp(a[1], a[2]), a[3], a[4]); return null;
			case "text": return Obj(a[1]).GetComponent<Text>().text;
			case "active": return Obj(a[1]).activeInHierarchy ? "active" : "inactive";
			case "show": Obj(a[1]).SetActive(a[2] == "on"); return null;
			// Only x and y change; the object keeps its z.
			case "move": Obj(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), Obj(a[1]).transform.position.z); return null;
			case "velocity": Obj(a[1]).GetComponent<Rigidbody2D>().velocity = new Vector2(F(a[2]), F(a[3])); return null;
			case "trigger": Host.Trigger(Obj(a[1]), Obj(a[2]), PhaseOf(a, 3)); return null;
			case "collide": Host.Collide(Obj(a[1]), Obj(a[2]), PhaseOf(a, 3)); return null;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); return null;
			// The world point is turned into screen coordinates through the camera tagged
			// MainCamera. "move" passes null so the button state stays the same, "down" passes
			// true and "up" passes false, and one frame runs so the game sees the change.
			case "pointer": Host.Pointer(Camera.main.WorldToScreenPoint(new Vector3(F(a[2]), F(a[3]), 0f)), a[1] == "move" ? (bool?)null : a[1] == "down"); Host.Step(); return null;
			case "state": return Game.state;
			case "quit": Host.Quit(); return null;
			case "restart": Host.Quit(); Start(); return null;
			default: throw new ArgumentException("unknown command '" + a[0] + "' (try help)");
		}
	}

	private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// The phase word is optional and case-insensitive; without it, Enter is used.
	/// </summary>
	private static Phase PhaseOf(string[] a, int i) { return a.Length > i ? (Phase)Enum.Parse(typeof(Phase), a[i], true) : Phase.Enter; }

	/// <summary>The object at a path: a root object's name, then child names; inactive ones are found too.</summary>
	public static GameObject Obj(string path)
	{
		// Splitting at most once keeps the rest as one path: "Canvas/BaseGUI_holder/money" gives
		// "Canvas" and "BaseGUI_holder/money", and Transform.Find follows the rest level by level.
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject g in Host.Objects)
		{
			// Only root objects are matched. When several roots share a name, the first whose Find
			// succeeds is returned.
			if (g.name != parts[0] || g.transform.parent != null) continue;
			if (parts.Length == 1) return g;
			Transform t = g.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		throw new ArgumentException("no object at '" + path + "'");
	}

	public static Component Comp(string path, string type)
	{
		GameObject g = Obj(path);
		// The match is on the exact short type name, so a base class name does not match a derived
		// component, and the first matching component is used.
		Component c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type);
		if (c == null) throw new ArgumentException("no " + type + " on '" + path + "'");
		return c;
	}

	private static object Invoke(Component c, string method, string[] args)
	{
		// Methods are matched by name and argument count only; if several overloads have the same
		// count, the first one listed is called.
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
			?? throw new ArgumentException("no " + method + " with " + args.Length + " arguments on " + c.GetType().Name);
		object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		// Static methods are called with no target. The TargetInvocationException is unwrapped so
		// the error shows the method's own exception.
		try { return m.Invoke(m.IsStatic ? null : c, values); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	private static object Get(Component c, string member)
	{
		Type t = c.GetType();
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		// The loop walks from the runtime type up through its base types and uses DeclaredOnly, so
		// private fields of base classes are found too. At each level a field wins over a
		// property, and if neither exists a no-argument method is called.
		for (Type x = t; x != null; x = x.BaseType)
		{
			FieldInfo f = x.GetField(member, all | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(c);
			PropertyInfo p = x.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (p != null) return p.GetValue(c);
		}
		return Invoke(c, member, new string[0]);
	}

	private static void SetMember(Component c, string member, string value)
	{
		// Unlike Get, only public instance fields and properties can be set.
		FieldInfo f = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
		if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
		PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance)
			?? throw new ArgumentException("no public " + member + " on " + c.GetType().Name);
		p.SetValue(c, Convert(value, p.PropertyType));
	}

	private static object Convert(string s, Type type)
	{
		// Enums are parsed by name, GameObject parameters are read as paths, and everything else
		// uses the invariant culture, so "1.5" always parses as one and a half.
		if (type.IsEnum) return Enum.Parse(type, s);
		if (type == typeof(GameObject)) return Obj(s);
		return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}

	private static string Show(object value)
	{
		// Floats print with at most three decimals: 2.50 gives "2.5" and 1/3 gives "0.333".
		if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
		// Collections are joined by spaces with each element formatted the same way. Strings are
		// excluded even though they are enumerable.
		if (value is System.Collections.IEnumerable e && !(value is string)) return string.Join(" ", e.Cast<object>().Select(Show));
		// A null result returns null, so Main prints nothing for it.
		return value == null ? null : System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
