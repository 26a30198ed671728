using UnityEngine;

public class GASceneSample : MonoBehaviour
{
    private GUIStyle requestsStyle = new GUIStyle();

	private void sendHit()
	{
#if UNITY_EDITOR
        GA.debug = true;
        GA.DebugLog("Sending Data From Editor");
#endif
		GAServices.SendHit("APPVIEW", new EasyTracker.HitBuilder()
		                                    .SetScreenName("SampleScreenName")
		                                    .Build());
		
		GAServices.SendHit("EVENT", new EasyTracker.HitBuilder()
		                                .SetEventCategory("SampleCategory")
		                                .SetEventAction("SampleAction")
		                                .SetEventLabel("SampleLabel")
		                                .SetEventValue("99")
		                                .Build());
	}

#region Monobehavior

    public void Start()
    {
        DontDestroyOnLoad(gameObject);

        if (GameObject.FindGameObjectsWithTag("GA").Length > 1) 
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        this.gameObject.tag = "GA";
        GA.debug = true;
        GA.Initialize(GA.App.Online_With_Cached_Hits);
    }
    	
	private void OnGUI()
	{
        GUI.BeginGroup(new Rect((Screen.width - 300) / 2, (Screen.height - 90) / 2, 300, 90));

        GUI.Label(new Rect(0, 0, 100, 30), "App Settings");

		if (GUI.Button(new Rect(00, 30, 50, 30), "1")){
			SetRegion(1);
		}

		if (GUI.Button(new Rect(100, 30, 50, 30), "2")){
			SetRegion(2);
		}
		if (GUI.Button(new Rect(250, 30, 50, 30), "3")){
			SetRegion(3);
		}
		if (GUI.Button(new Rect(00, 60, 50, 30), "Cached")){
            GA.Initialize(GA.App.Online_With_Cached_Hits);

            SetUpConfig();

		}
		if (GUI.Button(new Rect(100, 60, 50, 30), "Online")){
            GA.Initialize(GA.App.Online);

            SetUpConfig();

        }
		if (GUI.Button(new Rect(250, 60, 50, 30), "Offline")){
			GA.Initialize(GA.App.Offline);

            SetUpConfig();
        }

        GUI.EndGroup();

        GUI.BeginGroup(new Rect((Screen.width - 300) / 2, (Screen.height - 120) / 8, 300, 90));
        GUI.Label(new Rect(0, 0, 100, 30), "Failed Hits");

         if (GUI.Button(new Rect(00, 30, 50, 30), "Forward")){
	 	    GA.DispatchHits();
	    }
         if (GUI.Button(new Rect(100, 30, 50, 30), "Log")){
             FileLog.Singleton.WriteToFile("APPVIEW", 
                new EasyTracker.HitBuilder()
		                    .SetScreenName("SampleScreenName")
		                    .Build()
                                          );

             FileLog.Singleton.WriteToFile("EVENT", 
                 new EasyTracker.HitBuilder()
		                                .SetEventCategory("SampleCategory")
		                                .SetEventAction("SampleAction")
		                                .SetEventLabel("SampleLabel")
		                                .SetEventValue("99")
		                                .Build()
              );
         }
          if (GUI.Button(new Rect(250, 30, 50, 30), "Clear")){
              FileLog.Singleton.Remove();
          }

         GUI.EndGroup();
        GUI.BeginGroup(new Rect((Screen.width - 300) / 8, (Screen.height - 60) / 10, 300, 90));
        GUI.Label(new Rect(0, 0, 100, 30), "Send Hit");

        if (GUI.Button(new Rect(0, 20, 50, 30), "Go")){
            this.sendHit();
        }

       GUI.EndGroup();
        GUI.BeginGroup(new Rect((Screen.width - 300) / 1.35f, (Screen.height - 60) / 10, 300, 90));
        GUI.Label(new Rect(0, 0, 100, 30), "Change Dispatch");

           if (GUI.Button(new Rect(0, 20, 72, 30), "Period")){
               GA.Instance.DispatchPeriod = 60;
            }

            if (GUI.Button(new Rect(75, 20, 72, 30), "Lifespan")){
                GA.Instance.HitLifespan = 3600;
            }

             if (GUI.Button(new Rect(155, 20, 100, 30), "Hit Count")){
              GA.Instance.MaxHits = 20;
            }

        GUI.EndGroup();
    }

	public void SetRegion(int region)
	{
        GA.Instance.Region = (GA.Region)region;
        GA.DebugLog("Region Changed to: " + GA.Instance.Region.ToString());

        this.sendHit();
    }


#endregion

#region Util

    private void SetUpConfig()
    {
	    GA.Instance.TrackingId = "UA-XXXXXXXX-X";
	    GA.Instance.AppVersion = "2.7";
	    GA.Instance.AppName = "Pawnage_ios";
        GA.Instance.SampleFrequency = 100.0f;
        GA.Instance.DispatchPeriod = 10;
        GA.Instance.HitLifespan = 7200;
        GA.Instance.MaxHits = 20;
    }

#endregion
}
