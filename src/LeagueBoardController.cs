/*
 * Shows one league division's ranking. Callers set the row style with InitializeWithGameType and
 * the player to find with setTargetGCID. Start draws an empty header and opens a progress loader.
 * onLeaderboardFetch then parses the JSON reply, sets the header sprite and division title,
 * rebuilds one cell per user, highlights and scrolls to the target's row, and closes the loader.
 * The loader is also closed on Exit and on destroy.
 */
using UnityEngine;
using TinyJSON;

public class LeagueBoardController : MonoBehaviour {

	public GameObject cell1v1;
	public GameObject cell2v2;
	public UILabel divisionNameText;
	public UISprite leagueHeaderImage;
	public UITable tableView;
	public UIScrollView scrollView;

	ProxyArray _userData;
	string _leagueHeader;
	string _divisionName;
	bool _is2v2Style;
	/// <summary>
	/// A value of -1 means no row has been highlighted; scrollToIndex stores the row it highlights.
	/// </summary>
	int _highlightIndex;
	string _targetGCID;
	private GameScreen _progressLoader;

	// Use this for initialization
	void Start () {
		viewDidLoad();
	}

	public void InitializeWithGameType(bool use2v2Format) {
		_is2v2Style = use2v2Format;
		_highlightIndex = -1;
		_userData = null;
	}
	
	void viewDidLoad() {
		updateHeader();
		_progressLoader = ScreenManager.instance.AddScreen("UI_ProgressLoader").GetComponent<GameScreen>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// index must be a current child of the table. It matches the user's position because
	/// reloadData detaches the old cells before creating new ones in user order. The panel offset
	/// is the negated cell position in panel space, with any axis the scroll view cannot move kept
	/// at its current value.
	/// </summary>
	void scrollToIndex(int index) {
		_highlightIndex = index;
		// highlight cell
		var childTransform = tableView.transform.GetChild(index);
		var cell = childTransform.gameObject.GetComponent<LeaderboardCell>();
		cell.highlightAsLocal();
		//Let's bring the child to the center of our scroll view
		UIScrollView scrollView = this.scrollView;
		UIPanel itemPanel = scrollView.GetComponent<UIPanel>();
		Vector3 itemPosition= -itemPanel.cachedTransform.InverseTransformPoint(childTransform.position);
		
		if (!scrollView.canMoveHorizontally)
			itemPosition.x = itemPanel.cachedTransform.localPosition.x;
		if (!scrollView.canMoveVertically)
			itemPosition.y = itemPanel.cachedTransform.localPosition.y;
		
		SpringPanel.Begin(itemPanel.cachedGameObject, itemPosition, 6f);
	}

	public void setTargetGCID(string gcID) {
		_targetGCID = gcID;
	}

	void setLeaderboardData(string gameType, string divisionName, string league, string userData, bool random) {
		string header = string.Empty;
		// An unlisted league leaves the header empty, which updateHeader shows as a black image.
		if (league == "Fluffy") {
			header = "leaderboard_fluffy";
		} else if (league == "Clever") {
			header = "leaderboard_clever";
		} else if (league == "Gifted") {
			header = "leaderboard_gifted";
		} else if (league == "Master") {
			header = "leaderboard_master";
		} else if (league == "Super Titan") {
			header = "leaderboard_super-titan";
		}
		_leagueHeader = header;
		string name = gameType + " - " + divisionName + " Division";
		// For example, 2v2 with division East and random true gives "2v2 Random - East Division";
		// without random it gives "2v2 - East Division".
		if (gameType == "2v2" && random == true) {
			name = gameType + " Random - " + divisionName + " Division";
		}
		_divisionName = name;
		
		ProxyObject jsonObject = userData.ToJSONValue() as ProxyObject;
		if (_userData != null) {
			_userData = null;
		}
		_userData = jsonObject["users"] as ProxyArray;
	}
	
	public void onLeaderboardFetch(string responseData) {
		// this sets _userData
		var jsonObject = responseData.ToJSONValue() as ProxyObject;

		string divisionName = (string)jsonObject["divisionName"];
		string league = (string)jsonObject["league"];
		string gameType = (string)jsonObject["gameType"];
		bool isRandom = (bool)jsonObject["isRandom"];
		setLeaderboardData(gameType, divisionName, league, responseData, isRandom);
		updateHeader();
		reloadData();

		// scroll to your entry
		var users = jsonObject["users"] as ProxyArray;
		// The break ends only the player loop, so the scan goes on through later users.
		for(int i=0; i<users.Count; i++) {
			var user = users[i] as ProxyObject;
			var players = user["players"] as ProxyArray;
			for (int j=0; j<players.Count; j++) {
				var player = players[j] as ProxyObject;
				string gcID = (string)player["gcID"];
				if (_targetGCID == gcID) {
					scrollToIndex(i);
					break;
				}
			}
		}

		hideLoadHUD();
	}

	void reloadData() {
		// remove all children
		var children = tableView.GetChildList();
		foreach(var child in children) {
			// Destroy waits until the end of the frame, so detaching now keeps the old cells out
			// of the rebuild, out of Reposition and out of later GetChild lookups.
			child.parent = null;
			GameObject.Destroy(child.gameObject);
		}

		for (int i = 0; i < _userData.Count; i++) {
			GameObject newCell = null;
			if (_is2v2Style) {
				newCell = (GameObject)NGUITools.AddChild(tableView.gameObject, cell2v2);
			} else {
				newCell = (GameObject)NGUITools.AddChild(tableView.gameObject, cell1v1);
			}
			LeaderboardCell cell = newCell.GetComponent<LeaderboardCell>();
			
			var user = _userData[i] as ProxyObject;
			cell.setRung(i+1);
			
			var players = user["players"] as ProxyArray;
			// Each row assumes the first player entry exists, and in 2v2 style a second one as
			// well; the rank is the 1-based position in users.
			cell.setPlayer1Name((string)players[0]["name"]);
			if (_is2v2Style) {
				cell.setPlayer2Name((string)players[1]["name"]);
			}
			cell.setPoints((int)user["points"]);

			BGCellColor cellColor = newCell.GetComponent<BGCellColor>();
			cellColor.index = i;
		}
		tableView.Reposition();
	}
	
	void updateHeader() {
		divisionNameText.text = string.Format("[b]{0}[/b]", _divisionName);
		// For a null or empty header, the image goes black and no sprite is set. Otherwise the
		// sprite is set and its colour tweens to white over 0.4 s.
		if (string.IsNullOrEmpty(_leagueHeader)) {
			leagueHeaderImage.color = Color.black;
			return;
		}
		leagueHeaderImage.spriteName = _leagueHeader;
		Go.to(leagueHeaderImage, 0.4f, new GoTweenConfig().colorProp("color", Color.white));
	}
	
	/// <summary>
	/// Nulling the reference after ExitScreen lets hideLoadHUD, Exit and OnDestroy share the loader
	/// without exiting it twice.
	/// </summary>
	void hideLoadHUD() {
		if (_progressLoader != null) {
			_progressLoader.ExitScreen();
			_progressLoader = null;
		}
	}
	
	public void Exit() {
		if (_progressLoader != null) {
			_progressLoader.ExitScreen();
			_progressLoader = null;
		}
		var gameScreen = this.GetComponent<GameScreen>();
		gameScreen.ExitScreen();
	}
	
	void OnDestroy() {
		if (_progressLoader != null) {
			_progressLoader.ExitScreen();
			_progressLoader = null;
		}
	}
}
