// Stand-in for the Google Analytics plug-in: nothing is sent.

public static class GoogleAnalytics
{
	public static readonly AnalyticsClient Client = new AnalyticsClient();

	public static void StartTracking() { }

	public class AnalyticsClient
	{
		public void SendScreenHit(string screenName) { }

		public void SendEventHit(string category, string action, string label, int value) { }
	}
}
