using System.Collections.Generic;

/// <summary>
/// Writes a list of ints as one PlayerPrefs string, "0,3,12", and reads it back. An empty list
/// gives "", which callers keep for "nothing saved" and never parse.
/// </summary>
public static class SaveString
{
	private const char SEPARATOR = ',';

	public static string FromList(List<int> list)
	{
		return string.Join(SEPARATOR.ToString(), list);
	}

	public static List<int> FromString(string str)
	{
		List<int> list = new List<int>();
		foreach (string item in str.Split(SEPARATOR))
		{
			list.Add(int.Parse(item));
		}
		return list;
	}
}
