/*
 * Holds the parameters of a received game invite and shows either the league 2v2 view or the 1v1
 * view to match them. It reports the chosen race from that view's chooser. Joining hands this
 * controller to the GameSetupController above it. Backing out, by button or by the back key polled
 * each frame, pops the screen, shows the main menu logo and tells the games list that the load was
 * cancelled.
 */
using UnityEngine;

public class InviteSetupController : MonoBehaviour {

	public GameObject view1v1;
	public GameObject view2v2League;
	public RaceCycler raceChooser1v1;
	public RaceCycler raceChooser2v2;
	public RaceCycler partnerRaceChooser;
	public UILabel partnerLabel;

	private string _gameType;
	private string _partnerName;
	private string _partnerRace;
	private string _roomKey;
	private bool _isLeagueGame;
		
	public string GameType {
		get {
			return _gameType;
		}
		set {
			_gameType = value;
		}
	}
	
	public string PartnerName {
		get {
			return _partnerName;
		}
		set {
			_partnerName = value;
		}
	}

	public string PartnerRace {
		get {
			return _partnerRace;
		}
		set {
			_partnerRace = value;
		}
	}

	public string RoomKey {
		get {
			return _roomKey;
		}
		set {
			_roomKey = value;
		}
	}


	/// <summary>
	/// Only a league "2v2" invite, the one that shows the 2v2 view, reads the 2v2 chooser. Any
	/// other invite, including a null type, reads the 1v1 chooser.
	/// </summary>
	public string Race {
		get {
			if (_gameType == "1v1") {
				return GameDataFunctions.GetRaceToString((TeamRace)raceChooser1v1.CurrentRace);	
			} else if (_gameType == "2v2" && _isLeagueGame) {
				return GameDataFunctions.GetRaceToString((TeamRace)raceChooser2v2.CurrentRace);	
			}
			return GameDataFunctions.GetRaceToString((TeamRace)raceChooser1v1.CurrentRace);
		}
	}


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (ScreenManager.instance.BackButtonPressed(this.gameObject) == true) {
			OnBack();
	    }
	}

	public void SetInviteParams(string gameType, string partnerName, string partnerRace, string roomkey, bool isLeagueGame) {
		_gameType = gameType;
		_partnerName = partnerName;
		_partnerRace = partnerRace;
		_roomKey = roomkey;
		_isLeagueGame = isLeagueGame;
		// A non-league 2v2 invite falls to the 1v1 view. Only the league case seeds the partner's
		// race chooser from the partner race string and shows the partner name.
		if (_isLeagueGame && gameType == "2v2") {
			view2v2League.SetActive(true);
			view1v1.SetActive(false);
			partnerRaceChooser.CurrentRace = GameDataFunctions.GetRaceFromString(_partnerRace);
			partnerLabel.text = partnerName;
		} else {
			view2v2League.SetActive(false);
			view1v1.SetActive(true);
		}
	}

	public void JoinGame() {
		// The whole controller is passed, carrying the invite fields and the selected Race.
		var controller = NGUITools.FindInParents<GameSetupController>(gameObject.transform);
		controller.joinGameInvite(this);
	}

	/// <summary>
	/// Each of the three controllers is looked up in the parent chain and used directly, so all
	/// three must be present above this object.
	/// </summary>
	public void OnBack() {
		var controller = NGUITools.FindInParents<GameSetupController>(gameObject.transform);
		controller.PopScreen();

		var mainMenuViewController = NGUITools.FindInParents<MainMenuViewController>(gameObject.transform);
		mainMenuViewController.showLogo();

		GamesListViewController glvController = NGUITools.FindInParents<GamesListViewController>(gameObject.transform);
		glvController.cancelledLoadingGame();

	}
}
