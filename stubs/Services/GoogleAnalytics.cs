// Stand-in for the Google Analytics component: it keeps each event and screen hit, built as query
// text with GoogleAnalyticsEvent.ToWWW(), in Hits instead of sending it; its object outlives scene loads.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	public readonly List<string> Hits = new List<string>();

	// Its object is kept across scene loads, as the plugin keeps it.
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public GoogleAnalyticsEvent MakeNewEvent()
	{
		return new GoogleAnalyticsEvent();
	}

	public void LogEvent(string title, GoogleAnalyticsEvent gaEvent)
	{
		Hits.Add("t=event&dt=" + title + gaEvent.ToWWW());
	}

	public void LogScreen(string screenName, bool newSession, GoogleAnalyticsEvent gaEvent)
	{
		Hits.Add("t=screenview&cd=" + screenName + (newSession ? "&sc=start" : "") + (gaEvent != null ? gaEvent.ToWWW() : ""));
	}
}
