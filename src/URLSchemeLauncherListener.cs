/*
 * Passes any URL the app was opened with to Game.loadPublicReplay, with launched true on start and
 * false on each resume.
 */
using UnityEngine;

public class URLSchemeLauncherListener : MonoBehaviour {

	void Start () 
	{
		CheckForURLScheme (true);
	}
	
	void Update () 
	{
		
	}

    void CheckForURLScheme(bool launched)
	{
		string url = CustomUrlSchemeAndroid.GetLaunchedUrl();
		if(!string.IsNullOrEmpty(url))
		{
			Game.loadPublicReplay(url, launched);
		}

	}

	void OnApplicationPause(bool pauseStatus) 
	{
		if(pauseStatus == false)
		{
			CheckForURLScheme(false);
		}

	}
}
