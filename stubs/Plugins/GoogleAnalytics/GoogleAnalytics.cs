// Stand-in for the Google Analytics plug-in: hits are recorded, nothing is sent.
using System.Collections.Generic;

public static class GoogleAnalytics
{
	public static bool IsTracking;
	public static readonly AnalyticsClient Client = new AnalyticsClient();

	public static void StartTracking() { IsTracking = true; }

	public class AnalyticsClient
	{
		public readonly List<string> Hits = new List<string>();

		public void SendScreenHit(string screenName) { Hits.Add("screen:" + screenName); }

		public void SendEventHit(string category, string action, string label, int value)
		{
			Hits.Add("event:" + category + "/" + action + "/" + label + "/" + value);
		}
	}
}
