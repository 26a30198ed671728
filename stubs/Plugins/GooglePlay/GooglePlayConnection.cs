// Stand-in for the Google Play connection of the Android plug-in: connect() signs in the device's
// player, whose id and name come from the settings GAME_PLAYER_ID and GAME_PLAYER_NAME; with no id
// set, Google Play asks for a sign-in and nobody is connected. No Google service is reached.
using System;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS, SIGN_IN_REQUIRED, CANCELED }

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;
	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayResult
{
	public bool isSuccess;
}

/// <summary>The plug-in's scene object: the connection lasts as long as the running game.</summary>
public class GooglePlayConnection : MonoBehaviour
{
	static GooglePlayConnection _instance;
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GooglePlayConnection instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("GooglePlayConnection").AddComponent<GooglePlayConnection>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public static GPConnectionState state
	{
		get { return _instance == null ? GPConnectionState.STATE_DISCONNECTED : _instance._state; }
		internal set { instance._state = value; }
	}

	public void connect()
	{
		GooglePlayConnectionResult result = new GooglePlayConnectionResult();
		string id = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
		if (string.IsNullOrEmpty(id))
		{
			result.code = GP_ConnectionResultCode.SIGN_IN_REQUIRED;
		}
		else
		{
			GooglePlayManager.instance.player = new GooglePlayerTemplate { playerId = id, name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? id };
			GooglePlayManager.instance.unlockedAchievements.Clear();
			_state = GPConnectionState.STATE_CONNECTED;
			result.code = GP_ConnectionResultCode.SUCCESS;
		}
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(result);
	}
}

public class GooglePlusAPI
{
	static GooglePlusAPI _instance;
	public static GooglePlusAPI instance { get { return _instance ?? (_instance = new GooglePlusAPI()); } }

	/// <summary>Forgets the signed-in account: the player is disconnected.</summary>
	public void ClearDefaultAccount()
	{
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
	}
}

public class GooglePlayerTemplate
{
	public string playerId;
	public string name;
	public bool hasHiResImage;
	public Texture2D image;
	public bool hasIconImage;
	public Texture2D icon;
}
