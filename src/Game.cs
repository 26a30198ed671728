/*
 * Static helpers that clear the board scene by destroying objects found by tag, and that start
 * loading a public replay from a viewgame link. loadPublicReplay parses the id, marks a replay
 * fetch as in progress, shows a progress screen and sends a message that a fetch is coming. The
 * fetch callback then either stores the replay data and opens the main menu, or shows an error,
 * clears the fetch state and opens the main menu without it.
 */
using UnityEngine;
using System;
public class Game
{
	
	private static Action<bool, SYVEVOWebResponse> loadGameCallback;


	/// <summary>
	/// Destroys every object tagged Pawn, HeadQuarters or TileTriggers, plus the first object
	/// tagged HexView; controllers and background elements are cleared by the two methods below.
	/// </summary>
	public static void RemoveAllGameObjects()
	{
		GameObject[] pawns = GameObject.FindGameObjectsWithTag("Pawn");
		foreach( GameObject pawn in pawns )
		{
			GameObject.Destroy(pawn);

		}

		GameObject hexView = GameObject.FindGameObjectWithTag ("HexView");
		GameObject.Destroy(hexView);


		GameObject[] hqs = GameObject.FindGameObjectsWithTag("HeadQuarters");
		foreach( GameObject hq in hqs )
		{
			GameObject.Destroy(hq);
		}



		GameObject[] triggers = GameObject.FindGameObjectsWithTag("TileTriggers");
		foreach( GameObject tTrigger in triggers )
		{
			GameObject.Destroy(tTrigger);
		}


	}

	public static void RemoveControllers()
	{
		GameObject[] controllers = GameObject.FindGameObjectsWithTag("BoardGameController");
		foreach( GameObject controller in controllers )
		{
			GameObject.Destroy(controller);
		}
	}

	public static void RemoveBackground()
	{
		GameObject[] controllers = GameObject.FindGameObjectsWithTag("BGElement");
		foreach( GameObject controller in controllers )
		{
			GameObject.Destroy(controller);
		}
	}

	public static void loadPublicReplay( string url, bool fromLaunch )
	{
		if( url.StartsWith("outwitters://viewgame?") )
		{
			string id = url.Replace("outwitters://viewgame?","");
			string[] parts = id.Split('=');
			if( parts.Length ==2 )
			{

				if( parts[0] == "id" )
				{
					string gameId = parts[1];
					if( ! string.IsNullOrEmpty(gameId) )
					{
						OutwittersOnlineService.SetIsFetchingReplayInProgress();
						if( ScreenManager.instance != null )
						{
							ScreenManager.instance.AddScreen("UI_ProgressLoader");
						}
						Messenger.Invoke("setWillFetchReplay");
						OutwittersOnlineService.instance.fetchPublicReplay( gameId, delegate(bool success, SYVEVOWebResponse webResponse ) {
			
							string response = webResponse.Response;
							if( success )
							{
								TinyJSON.Variant json = TinyJSON.Extensions.ToJSONValue(response);
								TinyJSON.ProxyObject respOV = json["viewResponse"] as TinyJSON.ProxyObject;
								// foundRoom decides between storing the replay and showing the
								// server's reason string to the player.
								bool foundRoom  = (bool)respOV["foundRoom"];
								if( foundRoom  )
								{
									Debug.Log("found room");
									
									OutwittersOnlineService.instance.setFetchedPublicReplayData( respOV );

									// This path passes true; both failure paths pass false after
									// clearing the fetched replay and the fetching state.
									GameUtil.GoToMainMenu(true);
									



								}
								else
								{
									string reason = (string)respOV["reason"];
									GameUtil.ShowServerError( "Error Loading Replay", reason);
									Messenger.Invoke("clearFetchingReplay");
									OutwittersOnlineService.instance.clearFetchedReplay();
									GameUtil.GoToMainMenu(false);


								
								}
								

							}
							else
							{
								GameUtil.ShowServerError( "Error Loading Replay", "Failed to load replay. Check internet connection."  );
								Messenger.Invoke("clearFetchingReplay");
								OutwittersOnlineService.instance.clearFetchedReplay();
								GameUtil.GoToMainMenu(false);
								
							}
			
						});
					}
				}
			}
		}
	}
}
