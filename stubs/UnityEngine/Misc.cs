// Stands in for Unity's Debug, the inspector attributes src uses and KeyCode.
using System;

namespace UnityEngine
{
	/// <summary>Logs go to standard output (Log) or standard error (LogWarning, LogError) only when
	/// the environment variable STANDIN_LOG is set; otherwise they are silent.</summary>
	public static class Debug
	{
		static readonly bool s_enabled = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STANDIN_LOG"));

		/// <summary>The stand-in always counts as a development build, so src's debug keys work.</summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { if (s_enabled) Console.Out.WriteLine(Format(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { if (s_enabled) Console.Error.WriteLine("Warning: " + Format(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { if (s_enabled) Console.Error.WriteLine("Error: " + Format(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		static string Format(object message) { return message == null ? "Null" : message.ToString(); }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>Inspector decoration: vertical space before a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}

	/// <summary>Inspector decoration: a caption above a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	/// <summary>Unity's key codes (same numeric values): letters, digits, and the common control keys.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
		K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
		U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}
}
