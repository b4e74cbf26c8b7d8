// Stand-in for the Google Analytics v3 Unity plugin: prints each screen, event and timing it is given.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Engine.Print("Analytics: screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Engine.Print("Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Engine.Print("Analytics: timing " + timingCategory + "/" + timingName + "/" + timingLabel + " " + timingInterval + " ms");
	}
}
