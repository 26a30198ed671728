using System;
using System.Collections.Generic;

using UnityEngine;
using System.Runtime.InteropServices;

public class GAServices : MonoBehaviour
{
	public static void SendHit(String hitType, Dictionary<String,String> Fields)
	{
		try
		{
            
        #if UNITY_IPHONE && !UNITY_EDITOR
       
        if (String.Equals(hitType, "APPVIEW"))
        {
        sendAppView(Fields["ScreenName"]);
        }
        else if (String.Equals(hitType, "EVENT"))
        {
         
            double value = 0.0;
            int tempValue;
            if (int.TryParse(Fields["GAEventValue"],out tempValue))
                value = Convert.ToDouble(Fields["GAEventValue"]);

        sendPlaySendEvent(Fields["GACategory"],
                         Fields["GAAction"],
                         Fields["GALabel"],
                         value);
		  }
        
         #endif
        }
		catch(Exception e)
		{
            GA.DebugLog("The Wrapper - Could not send hit. Error: " + e.Message);
		}
	}

    #region iOS Interface
    #if UNITY_IPHONE && !UNITY_EDITOR

    [DllImport("__Internal")]
	private static extern void sendAppView(string screenName);

    [DllImport("__Internal")]
	private static extern void sendPlaySendEvent(string category, string action, string label, double value);
    #endif
#endregion
}
