/*
 * A service that destroys screens in update rather than when they are marked:
 * markScreenForDeletion queues a screen, and update destroys each queued screen's game object,
 * calls line with a message for null entries, then empties the queue. SetExternalNextScreen only
 * stores a screen name.
 */
using System.Collections.Generic;

namespace wAPI
{
	public class ScreenManager : Service
	{
		#region constants

		public static readonly string Service_NAME = "ScreenManager";

		#endregion constants

		#region members

		private string m_externalNextScreenName;
		private Screen m_lastTransitionFromScreen = null;
		private Screen m_lastTransitionToScreen = null;
		private List<Screen> m_screensMarkedForDeletion = new List<Screen>();

		#endregion members

		#region ctors

		public ScreenManager(string sName) : base(sName)
		{
			// Starts as an empty string, not null.
			m_externalNextScreenName = "";
		}

		public void markScreenForDeletion(Screen screenToNix)
		{
			m_screensMarkedForDeletion.Add(screenToNix);
		}

		public void SetExternalNextScreen(string s)
		{
			m_externalNextScreenName = s;
		}
		#endregion
		#region IService

		override public void init()
		{
			logIfVerbose("Init");
		}

		//=========================================
		override public void onRemove()
		{
			logIfVerbose("ScreenManager Removed");
		}
		#endregion

		#region IUpdateableService
		
		override public void update()
		{
			foreach(Screen screen in m_screensMarkedForDeletion)
			{
				// Unity's Destroy itself takes effect at the end of the current frame.
				if(screen != null)
					UnityEngine.GameObject.Destroy(screen.gameObject);
				else
					line ("NULL SCREEN MARKED FOR DELETION IN WAPI");
			}
			
			// Cleared only after the loop, so the list is not changed while being enumerated.
			m_screensMarkedForDeletion.Clear();
		}
		#endregion //IUpdateableService
	}
}
