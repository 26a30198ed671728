/*
 * Lazily created singleton that starts analytics tracking in init and forwards screen names and
 * game events to the GoogleAnalytics client; its other lifecycle hooks are empty.
 */
using UnityEngine;



public class AnalyticsService : IService {
	private static AnalyticsService _instance;
	private string _name;

	public AnalyticsService() {}

	public static AnalyticsService instance {
		get {
			if(_instance == null) { _instance = new AnalyticsService(); }
			return _instance;
		}
	}

	public void init() {

        GoogleAnalytics.StartTracking();
	}
	
	public void onRemove() {
		
	}
	
	public void cleanUp() {
		
	}
	
	public void onResumeFromBackground() {
		
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}
    public void LogScreenEvent(string eventName) {
        GoogleAnalytics.Client.SendScreenHit(eventName);
    }
    /// <summary>
    /// Every event is sent under the category "Game" with an empty label and the given integer as
    /// its value.
    /// </summary>
    public void LogEventHit(string eventName, int value) {
        GoogleAnalytics.Client.SendEventHit("Game",eventName,string.Empty, value);
    }
}
