/*
 * Builds a request from a path, a method and a key/value table, sends it through the
 * SYVEVOWebService singleton, and wraps the raw reply for the caller. Send flattens RequestData
 * into "&key=value" pairs and places them in the query string for GET or in the body otherwise. It
 * reports the outcome through one callback.
 */
using System;
using System.Collections;

public class SYVEVOWebRequest {

	private System.Collections.Hashtable _requestObj;
	private string _method = "GET";
	private string _url = "/";

	public SYVEVOWebRequest(string url, string method) {
		Method = method;
		URL = url;
	}
	

	protected string Method {
		get {
			return _method;
		}
		set {
			_method = value;
		}
	}

	protected string URL {
		get {
			return _url;
		}
		set {
			_url = value;
		}
	}

	public Hashtable RequestData {
		get {
			if(_requestObj == null) {
				_requestObj = new Hashtable();
			}
			return _requestObj;
		}
		set {
			_requestObj = value;
		}
	}


	public void Send(Action<bool,SYVEVOWebResponse> callback) {

		System.String dataString = System.String.Empty;
		foreach (object key in RequestData.Keys) {
			System.String valString = RequestData[key].ToString();
			// The match is case-sensitive: only "GET" escapes values and moves them into the URL,
			// and any other spelling sends them as the body.
			if(Method == "GET") {
				valString = UnityEngine.WWW.EscapeURL(valString);
            }
			dataString += System.String.Format("&{0}={1}", key, valString);
        }
        
		// Example: URL "/x" with RequestData {a: 1} gives "/x?&a=1" and an empty body.
		if(Method == "GET") {
			dataString = "?" + dataString;
			_url += dataString;
			dataString = System.String.Empty;
		}

		if (SYVEVOWebService.instance == null) {
			UnityEngine.Debug.Log("web service not initialized");
			if(callback != null) {
				callback(false, new NullResponse() {WasSuccessful = false});
			}
			return;
		}
		SYVEVOWebService.instance.SendRequest(Method, URL, dataString, (bool success, string response) => {
			if(success) {
				if(callback != null) {
					SYVEVOWebResponse rep = BuildResponse(response);
					rep.WasSuccessful = true;
					callback(true, rep);
				}
			} 
			else {
				if(callback != null) {
					SYVEVOWebResponse rep = BuildFailedResponse(response);
					rep.WasSuccessful = false;
					callback(false, rep);
				}
			}

		});
	}

	/// <summary>
	/// The service's error text is dropped; every failure carries code "error" and the same fixed
	/// message.
	/// </summary>
	private FailureResponse BuildFailedResponse(string response) {
		return new FailureResponse("error", "Could not contact server. Please check network connection.");
	}

	protected SYVEVOWebResponse BuildResponse(string response) {
		return new SYVEVOWebResponse(response);
	}
}
