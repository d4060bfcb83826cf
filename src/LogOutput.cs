/*
 * Collects text appended from anywhere into one static string and shows it in the child Text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogOutput : MonoBehaviour 
{
	public static string log = string.Empty;

	private Text m_text;

	public static void LogAdd(string str)
	{
		log += str;
	}

	private void Start () 
	{
		m_text = transform.Find ("Text").GetComponent<Text>();
	}
	
	private void Update () 
	{
		if (m_text != null)
		{
			m_text.text = log;
		}
	}
}
