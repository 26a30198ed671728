using System;
using UnityEngine;

/// <summary>
/// The game's client of its online server: each call is one SYVEVOWebRequest.
/// </summary>
public class OutwittersOnlineService : IService {
	private static OutwittersOnlineService _instance;
	private string _name;
	private bool _unlockOnSignIn;

	public OutwittersOnlineService() {}

	public static OutwittersOnlineService instance {
		get {
			if(_instance == null) { _instance = new OutwittersOnlineService(); }
			return _instance;
		}
	}

	public void init() {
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
		return GameCenterService.instance != null && GameCenterService.instance.isSignedIn();
	}

	/// <summary>
	/// Asks for the purchases to be unlocked again at the next sign-in.
	/// </summary>
	public void setToUnlockOnSignIn(bool unlock) {
		_unlockOnSignIn = unlock;
	}

	/// <summary>
	/// The local player's rooms: {"rooms":[...]} with each room's key, lastMove and turnData.
	/// </summary>
	public void viewTurns(Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/viewTurns", "GET");
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.Send(callback);
	}
}
