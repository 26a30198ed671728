// Stand-in for the WebAsync helper: runs an HttpWebRequest and reports when its response is in.
using System;
using System.Collections;
using System.Net;

public class WebAsync
{
	public RequestState requestState;
	public bool isResponseCompleted;

	public IEnumerator GetResponse(HttpWebRequest request)
	{
		requestState = new RequestState();
		requestState.webRequest = request;
		IAsyncResult result = request.BeginGetResponse(null, null);
		while (!result.IsCompleted) yield return null;
		try { requestState.webResponse = request.EndGetResponse(result); }
		catch (WebException e) { requestState.webResponse = e.Response; requestState.errorMessage = e.Message; }
		isResponseCompleted = true;
	}
}
