using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts by key. Each language reads "Resources/localization_&lt;code&gt;.txt" next to the game at
/// first use, one "key=value" a line; only the English file ships, so any other language, and any
/// key a language lacks, falls back to English, and a key English lacks comes back as itself.
/// </summary>
public class Localization
{
	private static Localization m_instance;
	private static Language m_currentLanguage = Language.EN;
	private static Dictionary<Language, Dictionary<string, string>> m_tables = new Dictionary<Language, Dictionary<string, string>>();

	/// <summary>
	/// Labels subscribe here and refill their text when the language changes.
	/// </summary>
	public event Action OnChangeLang;

	public static Localization Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new Localization();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Setting a different language raises OnChangeLang; setting the same one does nothing.
	/// </summary>
	public static Language currentLanguage
	{
		get { return m_currentLanguage; }
		set
		{
			if (m_currentLanguage == value)
			{
				return;
			}
			m_currentLanguage = value;
			if (Instance.OnChangeLang != null)
			{
				Instance.OnChangeLang();
			}
		}
	}

	public static string GetText(string key)
	{
		return GetText(key, m_currentLanguage);
	}

	public static string GetText(string key, Language lang)
	{
		string text;
		if (GetTable(lang).TryGetValue(key, out text))
		{
			return text;
		}
		if (lang != Language.EN && GetTable(Language.EN).TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	/// <summary>
	/// A language with no file of its own shares the English table.
	/// </summary>
	private static Dictionary<string, string> GetTable(Language lang)
	{
		Dictionary<string, string> table;
		if (m_tables.TryGetValue(lang, out table))
		{
			return table;
		}

		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "localization_" + lang.ToString().ToLowerInvariant() + ".txt");
		if (File.Exists(path))
		{
			table = Parse(File.ReadAllLines(path));
		}
		else if (lang != Language.EN)
		{
			table = GetTable(Language.EN);
		}
		else
		{
			table = new Dictionary<string, string>();
		}

		m_tables[lang] = table;
		return table;
	}

	/// <summary>
	/// "key=value", split at the first '='; blank lines and lines starting with '#' are skipped.
	/// </summary>
	private static Dictionary<string, string> Parse(string[] lines)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("#"))
			{
				continue;
			}
			table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return table;
	}
}
