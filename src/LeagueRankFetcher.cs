/*
 * Fetches the local player's league name and rank for the mode chosen by the 1v1 toggle and the
 * partner slot, and passes the result to a LeagueRankSelector. A fetch starts through
 * TriggerFetch, or when a "searchPlayerFinishedUpdateLeague" message arrives while this object is
 * enabled. During a fetch a loader sprite fades in and the selector fades out; on success the
 * selector gets the data and both fades reverse. The same mode values are used to open the league
 * board screen.
 */
using UnityEngine;
using TinyJSON;

public class LeagueRankFetcher : MonoBehaviour 
{
	public GameObject loader;
	public LeagueRankSelector selector;
	public PlayerSlotData partnerSlot;
	public UIToggle toggle1v1;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnEnable()
	{
		Messenger.AddListener ( "searchPlayerFinishedUpdateLeague", OnPlayerSearchCompleted );
	}

	void OnDisable()
	{
		Messenger.RemoveListener ( "searchPlayerFinishedUpdateLeague", OnPlayerSearchCompleted );
	}

	private void OnPlayerSearchCompleted()
	{
		TriggerFetch();
	}

	public void FetchLeagueRank()
	{
		// The loader's active flag keeps a second fetch from restarting the fade-in or fading the
		// selector out again while one is already showing.
		if( !loader.activeSelf )
		{
			ShowLoader();
			selector.FadeOut();
		}

		OutwittersOnlineService.instance.getLeagueRank (
			GameCenterService.GetLocalPlayerGCID(),
			GetPartnerGCID(),
			GetGameType(),
			is2v2Random(), 
			(bool success, SYVEVOWebResponse response) => 
		{
			// If the request fails, only a log line is written, and the loader and faded-out
			// selector stay as they are; the same holds when the response is not a JSON object.
			if( success )
			{
				ProxyObject rootObject = response.Response.ToJSONValue() as TinyJSON.ProxyObject;
				if( rootObject != null )
				{
					string leagueType = (string)rootObject ["leagueName"];
					string rankText = (string)rootObject ["leagueRank"];
					selector.SetLeagueRankData( leagueType, rankText );
					HideLoader();
					selector.FadeIn();
				}
			}
			else
			{
				Debug.Log ("error loading league rank");
			}
		});
	}

	private void ShowLoader()
	{
		loader.SetActive (true);

		UISprite spark = loader.GetComponent<UISprite> ();
		// Alpha is set to zero first, so the 0.3 s tween to opaque, delayed by 0.3 s, brings the
		// sprite in from invisible.
		spark.color = new Color (1f, 1f, 1f, 0f);
		Go.to (spark, 0.3f, new GoTweenConfig ()
		       .colorProp ("color", new Color (1f, 1f, 1f, 1f))
		       .setDelay (0.3f));
	}

	private void HideLoader()
	{
		UISprite spark = loader.GetComponent<UISprite> ();

		Go.to (spark, 0.3f, new GoTweenConfig ()
		       .colorProp ("color", new Color (1f, 1f, 1f, 0f))
		       .onComplete ((obj) => {
			// Deactivating inside onComplete lets the 0.3 s fade-out finish before the loader
			// disappears.
			loader.SetActive (false);
		}));
	}

	public void TriggerFetch()
	{
		FetchLeagueRank (); 
	}

	/// <summary>
	/// Opens the board of the player's league for the game type shown.
	/// </summary>
	public void ShowLeagueBoard()
	{
		LeagueBoardController board = ScreenManager.instance.AddScreen ("UI_LeagueBoard").GetComponent<LeagueBoardController> ();
		// The board is set up for 2v2 only when the toggle is off; 1v1 passes false.
		board.InitializeWithGameType (GetGameType () == "2v2");
		board.setTargetGCID (GameCenterService.GetLocalPlayerGCID ());
		OutwittersOnlineService.instance.getLeagueBoard (GameCenterService.GetLocalPlayerGCID (), GetGameType (), is2v2Random (), (bool success, SYVEVOWebResponse response) =>
		{
			if( success )
			{
				board.onLeaderboardFetch (response.Response);
			}
			else
			{
				board.Exit ();
				GameUtil.ShowServerError ("Connection Error", response.Response);
			}
		});
	}

	private string GetPartnerGCID()
	{
		// A fixed partner sends its PlayerID; an auto-matching slot sends an empty string.
		if( !partnerSlot.IsAutoMatching )
		{
			return partnerSlot.PlayerID;
		}

		return string.Empty;
	}

	private string GetGameType()
	{
		if( toggle1v1.value )
		{
			return "1v1";
		}
		
		return "2v2";
	}

	private bool is2v2Random()
	{
		// Random 2v2 means 2v2 mode with an auto-matching partner. For example, 1v1 gives false,
		// 2v2 with auto-match gives true, and 2v2 with a chosen partner gives false.
		if (GetGameType () == "1v1")
		{
			return false;
		}

		if (partnerSlot.IsAutoMatching) 
		{
			return true;
		}

		return false;
	}
}
