using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using TinyJSON;

/// <summary>
/// The signed-in local player of the social platform.
/// </summary>
public class GameCenterService : IService {
	private string _name;
	private bool _authenticating;
	// friends' leagues as the server last gave them
	private Dictionary<string, string> _friendLeagues = new Dictionary<string, string>();

	/// <summary>
	/// Raised with the player's name when the player signs in.
	/// </summary>
	public event System.Action<string> OnSignInEvent;

	public GameCenterService() {}

	public static GameCenterService instance { get; set; }

	/// <summary>
	/// The game's own social platform becomes the active one and the player is signed in, if they
	/// have signed in on this device before.
	/// </summary>
	public void init() {
		Social.Active = new OutwittersSocialPlatform();
		authenticate();
	}

	public bool Authenticating {
		get { return _authenticating; }
	}

	/// <summary>
	/// Signs the local player in; OnSignInEvent is raised with their name when it succeeds.
	/// </summary>
	public void authenticate() {
		_authenticating = true;
		Social.localUser.Authenticate((bool success) => {
			_authenticating = false;
			if (success) {
				Social.localUser.LoadFriends(null);
			}
			if (success && OnSignInEvent != null) {
				OnSignInEvent(Social.localUser.userName);
			}
		});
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

	public bool isSignedIn() {
		return Social.localUser != null && Social.localUser.authenticated;
	}

	/// <summary>
	/// Empty while nobody is signed in.
	/// </summary>
	public static string GetLocalPlayerGCID() {
		if (instance == null || !instance.isSignedIn()) {
			return string.Empty;
		}
		return Social.localUser.id;
	}

	/// <summary>
	/// The signed-in player's display name; empty while nobody is signed in.
	/// </summary>
	public static string GetLocalPlayerGCAlias() {
		if (instance == null || !instance.isSignedIn()) {
			return string.Empty;
		}
		return Social.localUser.userName;
	}

	/// <summary>
	/// A friend on the social platform or one added on this device.
	/// </summary>
	public bool IsFriend(string gcID) {
		if (LocalFriendsList.instance.IsFriend(gcID)) {
			return true;
		}
		if (isSignedIn() && Social.localUser.friends != null) {
			foreach (IUserProfile friend in Social.localUser.friends) {
				if (friend.id == gcID) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The social platform's friends and the friends added on this device.
	/// </summary>
	public List<IUserProfile> getFriendsList() {
		List<IUserProfile> friends = new List<IUserProfile>();
		if (isSignedIn()) {
			friends.AddRange(Social.localUser.friends);
		}
		ProxyObject local = LocalFriendsList.instance.Friends();
		foreach (string id in local.AllKeys()) {
			if (!friends.Exists(f => f.id == id)) {
				friends.Add(new OutwittersUser(id, (string)local[id], true));
			}
		}
		return friends;
	}

	/// <summary>
	/// A friend's 1v1 league, empty until the server has answered; the answer is sent as
	/// "FriendLeagueLoaded" with the friend's id and league.
	/// </summary>
	public string LeagueForFriendID(string gcID) {
		string league;
		if (_friendLeagues.TryGetValue(gcID, out league)) {
			return league;
		}
		_friendLeagues[gcID] = string.Empty;
		OutwittersOnlineService.instance.getLeagueRank(gcID, string.Empty, "1v1", false, (bool success, SYVEVOWebResponse response) => {
			if (success) {
				_friendLeagues[gcID] = (string)response.Response.ToJSONValue()["leagueName"];
				Messenger<string, string>.Invoke("FriendLeagueLoaded", gcID, _friendLeagues[gcID]);
			} else {
				_friendLeagues.Remove(gcID);
			}
		});
		return string.Empty;
	}
}
