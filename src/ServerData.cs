/*
 * Static store for server settings and login state. Domain is read from the GAME_SERVER_URL
 * environment variable on every access, with a fixed fallback. The auth token, cookie and account
 * ID are plain static fields.
 */
using UnityEngine;
using System.Net;


public class ServerData : MonoBehaviour {

	private static string _authToken;
	private static Cookie _authCookie;
	private static long _accountID;
	public ServerData() { }

	public static string Domain { 
		get {
			return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-server.example/outwitters";
		}
	}

	public static string AuthToken {
		get {
			return _authToken;
		}
		set {
			_authToken = value;
		}
	}
	public static Cookie AuthCookie {
		get {
			return _authCookie;
		}
		set {
			_authCookie = value;
		}
	}
	public static long AccountID {
		get {
			return _accountID;
		}
		set {
			_accountID = value;
		}
	}


	void Start () {
	
	}
	
	void Update () {
	
	}
}
