using System;

using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


/// <summary>
/// LoginRequest reads webResponse once WebAsync reports the response completed.
/// </summary>
public class RequestState {
	// This class stores the State of the request.
	public WebRequest webRequest;
	public WebResponse webResponse;
	public String errorMessage;
	public RequestState() {
		webRequest = null;
		webResponse = null;
		errorMessage = null;
	}
}
