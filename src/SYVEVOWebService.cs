/*
 * MonoBehaviour singleton that runs HTTP calls as coroutines. SendRequest takes a JSON-serialized
 * or string body, waits for a free slot, sends it via WWW to ServerData.Domain plus the path, and
 * calls back with the reply text or the error. Authenticate runs a login request and stores the
 * first returned cookie in ServerData.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Collections.Generic;

public class SYVEVOWebService : MonoBehaviour {
	private static SYVEVOWebService _instance;

	public static string STATUS_OK = "OK";
	public static string STATUS_ERROR = "ERROR";

	private int _lock;

	private static int MAX_CONCURRENT_REQUESTS = 20;

	public SYVEVOWebService() { }

    /// <summary>
    /// This is set only in Awake, so it stays null until a component has awoken, and
    /// SYVEVOWebRequest.Send then reports failure; a later Awake replaces it.
    /// </summary>
    public static SYVEVOWebService instance {
        get {
            return _instance;
        }
    }

	void Awake() {
		_instance = this;

		DontDestroyOnLoad(gameObject);
    }

	void Start () {

	}
	
	void Update () {
	
	}

	public void SendRequest(string method, string path, Dictionary<string,object> data, Action<bool,string> callback) {

		SendRequest(method, path,  TinyJSON.JSON.Dump(data), callback);
		
	}


	public void SendRequest(string method, string path, string data,  Action<bool,string> callback) {

		StartCoroutine(_SendRequest(method, path, data, callback));
	}

	private IEnumerator _SendRequest(string method, string path, string data,  Action<bool,string> callback){

		// Waits one frame at a time while the in-flight count exceeds the limit; the count drops
		// only after the callback has run.
		while(_lock > MAX_CONCURRENT_REQUESTS) {
			yield return null;
		}
		_lock++;


		string url = ServerData.Domain + path;
		
		
		// Each request sets a process-wide callback that replaces any other handler and accepts a
		// certificate only when there are no policy errors.
		ServicePointManager.ServerCertificateValidationCallback  = delegate(System.Object p1, X509Certificate p2, X509Chain p3, SslPolicyErrors p4)							
		{
			return p4 == SslPolicyErrors.None;
		};

		WWW web = null;
			
		// WWW given a byte body sends a POST, so any non-GET method string goes out as POST with
		// the UTF-8 data.
		if(method != "GET") {
			byte[] dataArray = System.Text.Encoding.UTF8.GetBytes(data);
			web = new WWW(url, dataArray);
		}
		else {
			web = new WWW(url);
		}

		yield return web;

		if (!string.IsNullOrEmpty(web.error))
		{
			
			Debug.Log("failed response for " + path + ":\n"+web.error );
			if(callback != null) { callback(false, web.error); }


		}
		else {
			if(callback != null) { 
				
				string repJSON = web.text;
				callback(true, repJSON); 
			}
		}

		_lock--;

	}

	public void Authenticate() {
		StartCoroutine(LoginRequest());
	}

	private IEnumerator LoginRequest() {
		WebAsync webAsync = new WebAsync();
		string url = ServerData.Domain + "/_ah/login?email=test@example.com&action=Login";
		Debug.Log("url: " + url);
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.Method = "GET";
		request.CookieContainer = new CookieContainer();
		request.AllowAutoRedirect = false;
		


		StartCoroutine(webAsync.GetResponse(request));

		
		while(!webAsync.isResponseCompleted) {
			yield return null;
		}
		using (HttpWebResponse resp = (HttpWebResponse)webAsync.requestState.webResponse) {
			Cookie c = resp.Cookies[0];
			Debug.Log ("success logging in");
			
			ServerData.AuthToken = c.Value;
			ServerData.AuthCookie = c;
		}
	}

}
