/*
 * Fills one row of a games list from its public fields and handles taps and long presses on it.
 * UpdateCellData lays out player names, the chat badge, map, time ago, league icon and status
 * markers; Start runs it once. Press, release and tap events drive a timer that Update advances.
 * On a finished game, holding past one second copies a replay link to the clipboard and shows the
 * copied notice once per press.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveGameCell : MonoBehaviour 
{
	[System.Serializable]
	public class GameStatusPair
	{
		public GameStatus status;
		public GameObject target;
	}

	[System.Serializable]
	public class MapThemePair
	{
		public string theme;
		public GameObject target;
	}

	public int chatCount;
	public GameStatus status;
	public string roomKey;
	public int currentPlayerIndex;
	public string mapName;
	public string mapTheme;
	public string timestamp;
	public bool isLeagueGame;

	public GameObject chatIcon;
	public UILabel chatLabel;
	public UILabel mapLabel;
	public UILabel timeLabel;
	public GameObject leagueIcon;

	public List<GameStatusPair> statusItems;
	public List<string> playerNames;
	public List<UILabel> playerLabels;
	public List<GameObject> currentPlayerTags;
	public List<MapThemePair> themeList;

	/// <summary>
	/// Tint for labels 1 and 3 in games with more than two players.
	/// </summary>
	private static Color _2v2Color = new Color(0.86328125f, 0.88671875f, 0.07421875f);


	private bool _pressing = false;
	private float _pressTime = 0;
	private bool _triggeredScreen = false;
	/// <summary>
	/// Seconds a press must last before the long-press action, measured with TimeManager.deltaTime.
	/// </summary>
	private float _holdThreshold = 1.0f;

	/// <summary>
	/// The row position comes from the BGCellColor component on the same object, which must be
	/// present.
	/// </summary>
	public int RowIndex
	{
		get
		{
			BGCellColor bg = this.gameObject.GetComponent<BGCellColor>();
			return bg.index;
		}
	}

	// Use this for initialization
	void Start()
	{
		UpdateCellData();
	}
	
	public void UpdateCellData()
	{
		// The two-player layout uses only the middle labels 1 and 2 and tags 1 or 2. Example:
		// names ["A"] give label 1 "A" and label 2 "Waiting...", with tag 1 shown when
		// currentPlayerIndex is 0.
		if(playerNames.Count <= 2)
		{
			playerLabels[0].gameObject.SetActive(false);	
			playerLabels[3].gameObject.SetActive(false);	

			if(currentPlayerIndex == 0)
			{
				currentPlayerTags[1].SetActive(true);	
			}else
			{
				currentPlayerTags[2].SetActive(true);	
			}
			List<UILabel> temp = new List<UILabel>();
			temp.Add(playerLabels[1]);
			temp.Add(playerLabels[2]);
			foreach(UILabel whizzle in temp)
			{
				whizzle.text = "Waiting...";
			}
			for(int i = 0; i < playerNames.Count; i++)
			{
				temp[i].text = playerNames[i];
			}

			
		}else
		{
			// Larger games use labels and tags by index, so playerNames and currentPlayerIndex
			// must fit within playerLabels and currentPlayerTags.
			currentPlayerTags[currentPlayerIndex].SetActive(true);	
			foreach(UILabel whizzle in playerLabels)
			{
				whizzle.text = "Waiting...";
			}
			for(int i = 0; i < playerNames.Count; i++)
			{
				playerLabels[i].text = playerNames[i];
			}
			playerLabels[1].color = _2v2Color;
			playerLabels[3].color = _2v2Color;

		}

		// The chat badge is switched off for no unread chats, so a reused cell drops its old badge.
		if(chatCount > 0)
		{
			chatIcon.SetActive(true);
			chatLabel.text = chatCount.ToString();
		}
		else
		{
			chatIcon.SetActive(false);
		}

		mapLabel.text = mapName;

		// Only the matching theme target is switched on; the others are left as they are.
		MapThemePair mp = themeList.Find(x => x.theme == mapTheme);
		if(mp != null)
		{
			mp.target.SetActive(true);
		}
		string ts = timestamp;
		System.DateTime currentTime = System.DateTime.Now;
		string timeDif = CoreUtil.GetNaturalLanguageTimeAgo(currentTime, ts);
		if (timeDif == "Moments ago") {
			Debug.Log("ts: " + ts, this.gameObject);
		}
		timeLabel.text = timeDif;

		if(isLeagueGame)
		{
			leagueIcon.SetActive(true);
		}

		// The marker for the current status is shown and every other active marker is hidden, so a
		// reused cell shows one status.
		GameStatusPair gs = statusItems.Find(x => x.status == status);
		if(gs != null)
		{
			gs.target.SetActive(true);
		}

		foreach(GameStatusPair g in statusItems)
		{
			if(g != gs && g.target.activeSelf)
			{
				g.target.SetActive(false);
			}
		}
	}

	//Sent from GameListView cells
	public void OnCloseFinishedGame()
	{
		Messenger<ActiveGameCell>.Invoke("onCloseFinishedGame", this);
	}

	public void OnDeclineInvite()
	{
		Messenger<ActiveGameCell>.Invoke("onDeclineGameInvite", this);
	}

	//Sent from GameListView cells
	public void OnTappedRow()
	{
		// A row is selected only when no press is being tracked; a short release clears _pressing.
		if(!_pressing)
		{
			GamesListViewController gl = NGUITools.FindInParents<GamesListViewController>(this.gameObject);
			gl.DidSelectGameRow(RowIndex);
		}
	}

	public void OnReleasedRow()
	{
		// A release past the threshold on a finished game shows the copied notice if Update has
		// not already shown it.
		if(_pressing && _pressTime >= _holdThreshold && CanLongPress())
		{
			if(!_triggeredScreen)
			{
				_triggeredScreen = true;
				UILinkCopiedController.ShowLinkCopied();
			}
		}else if(_pressing && _pressTime < _holdThreshold)
		{
			_pressing = false;
		}
	}

	public void OnPressedRow()
	{
		_pressing = true;
		_pressTime = 0;
		_triggeredScreen = false;
	}

	/// <summary>
	/// Zeroes the timer and marks the action as triggered, so the current press can no longer copy
	/// the link.
	/// </summary>
	public void CancelLinkTimer()
	{
		_pressTime = 0;
		_triggeredScreen = true;
	}

	void Update()
	{
		if(_pressing)
		{
			_pressTime += TimeManager.deltaTime;
			if(_pressTime > _holdThreshold && !_triggeredScreen && CanLongPress())
			{
				_triggeredScreen = true;
				SaveLinkToClipBoard(GetReplayLink());
				UILinkCopiedController.ShowLinkCopied();
			}
		}
	}

	private bool CanLongPress()
	{
		// Long press applies only to won or lost games, current or old.
		if(status == GameStatus.GS_YouWin || status == GameStatus.GS_YouLose || status == GameStatus.GS_YouWinOld || status == GameStatus.GS_YouLoseOld)
		{
			return true;
		}
		return false;
	}

	private string GetReplayLink()
	{
		return "outwitters://viewgame?id=" + roomKey;
	}

	private void SaveLinkToClipBoard(string link)
	{
		UniPasteBoard.SetClipBoardString(link);
	}
}
