// Stands in for the Google Analytics plug-in (GoogleAnalyticsV4 on the scene object "GAv4"):
// nothing is sent; the screens logged are kept in order.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public List<string> loggedScreens = new List<string>();

	public void LogScreen(string title) { loggedScreens.Add(title); }
}
