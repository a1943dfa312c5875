// Plain stand-in for the Flurry analytics plug-in; no analytics service is reached. It keeps each
// event for the host to read and writes it to the log.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAnalytics
{
	static readonly FlurryAnalytics instance = new FlurryAnalytics();

	public readonly List<string> events = new List<string>();

	public static FlurryAnalytics Instance() { return instance; }

	public void LogEvent(string eventName)
	{
		events.Add(eventName);
		Debug.Log("Analytics event: " + eventName);
	}
}
