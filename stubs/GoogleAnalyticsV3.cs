// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3): prints the screens it is told to log.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Console.WriteLine("analytics screen " + title);
	}
}
