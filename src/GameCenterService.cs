using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The signed-in local player of the social platform.
/// </summary>
public class GameCenterService : IService {
	private string _name;
	private bool _authenticating;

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
}
