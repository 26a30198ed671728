/// <summary>
/// Holds a server reply as raw text plus a success flag set by the sender. FailureResponse also
/// passes its message to the base, so Response and ErrorMessage hold the same text; NullResponse's
/// Response is empty.
/// </summary>
public class SYVEVOWebResponse {
	private bool _wasSuccessful;
	private string _response;
	public SYVEVOWebResponse() {
		_response = string.Empty;
	}
	public SYVEVOWebResponse(string response) {
		_response = response;
    }
	public bool WasSuccessful {
		get { return _wasSuccessful; }
		set { _wasSuccessful = value; }
	}
	public string Response {
		get { return _response; }
	}
}

public class FailureResponse : SYVEVOWebResponse {
	public string ErrorCode;
	public string ErrorMessage;
	public FailureResponse(string code, string msg) : base(msg) {
		ErrorCode = code;
		ErrorMessage = msg;
	}
}

public class NullResponse : SYVEVOWebResponse {
	public NullResponse() {}
}
