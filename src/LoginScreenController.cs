/*
 * Runs the login screen: registers a username or recovers an account. Network callbacks only set
 * flags (_loginSuccess, _resetButtons, _showErrorLock) and the error text. Update acts on those
 * flags in the next frame, re-enabling buttons, showing the error, or starting authentication and
 * playing every UIPlayTween on the object. Both buttons stay disabled while a request is out. Back
 * input quits the application.
 */
using UnityEngine;

public class LoginScreenController : MonoBehaviour 
{
	public UIInput				usernameInput;
	public UILabel				errorLabel;
	public GameObject			errorContainer;
	public UIButton				loginButton;
	public UIButton				recoverButton;
	private string				_username;
	private bool				_showErrorLock;
	private bool				_resetButtons;
	private bool				_loginSuccess;
	private string				_errorMsg = string.Empty;

	// Use this for initialization
	void Start () 
	{
		errorLabel.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each flag is cleared before it is acted on. All three can be handled in the same frame,
		// in the order reset, error, success.
		if( _resetButtons )
		{
			_resetButtons = false;
			ReenableButtons();
		}

		if( _showErrorLock )
		{
			_showErrorLock = false;
			ShowError();
		}

		if( _loginSuccess )
		{
			_loginSuccess = false;
			// Authentication starts only here in Update, after a callback has set _loginSuccess.
			GameCenterService.instance.authenticate();
			UIPlayTween[] tweens = GetComponents<UIPlayTween>();
			foreach( UIPlayTween tween in tweens )
			{
				tween.Play (true);
			}
		}

		if (ScreenManager.instance.BackButtonPressed (gameObject))
		{
			Debug.Log ("exit...");
			Application.Quit ();
		}
	}

	public void Login()
	{
		if( Validate() )
		{
			HideError();
			DisableButtons();
            // When the server cannot be reached, the login still counts as a success and
            // authentication proceeds without the name check.
            OutwittersOnlineService.instance.canReachOutwittersOnline( (bool canReach) =>
            {
                if (canReach)
                {
                    SendLoginData();
                }
                else
                {
                    _loginSuccess = true;
                    _resetButtons = true;
                }
            } );
		}
		else
		{
			ShowError();
		}		
	}

	private void SendLoginData()
	{
		OutwittersOnlineService.instance.IsUsernameValid( _username, ( bool isUnique, string errorMsg ) =>
		{
			if( isUnique )
			{
				// save down registered username
				PlayerPrefs.SetString( OutwittersLocalUser.kRegNameKey, _username );
				PlayerPrefs.Save ();

				_loginSuccess = true;
			}
			else
			{
				// The service's rejection text reaches the screen through the flag that Update
				// checks.
				ThreadedShowError( errorMsg );
			}
			// Buttons come back whether the name was accepted or not.
			_resetButtons = true;
		});
	}

	public void RecoverAccount()
	{
		HideError();
		DisableButtons();

		// Recovery needs Social.localUser to be an OutwittersLocalUser; anything else shows an
		// error and re-enables the buttons.
		OutwittersLocalUser owUser = Social.localUser as OutwittersLocalUser;
		if( owUser == null )
		{
            ThreadedShowError ( "Error connecting to network." );
			_resetButtons = true;
			return;
		}

		OutwittersOnlineService.instance.canReachOutwittersOnline( (bool canReach) =>
		{
			if( canReach )
			{
				SendRecoverData( owUser );
			}
			else
			{
                ThreadedShowError( "Please check network connection." );
				_resetButtons = true;
			}
		});
	}

	private void SendRecoverData( OutwittersLocalUser owUser )
	{
		owUser.RecoverAccount( ( success ) => {
			if( success )
			{
				_loginSuccess = true;
				Debug.Log ("recovery successful");
			}
			else
			{
				Debug.Log ("recovery failed");
                ThreadedShowError( "Error recovering account." );
            }
			_resetButtons = true;
		});
	}

	private bool Validate()
	{
		_username = usernameInput.value;
		// Only an empty name fails; a name made of spaces passes. The failure message is stored
		// here, and Login shows it directly.
		if( _username.Length == 0 )
		{
            SetupError("Please Enter Your Username.");
            return false;
		}

		return true;
	}

	private void DisableButtons()
	{
		loginButton.isEnabled = false;
		recoverButton.isEnabled = false;
	}

	private void ReenableButtons()
	{
		loginButton.isEnabled = true;
		recoverButton.isEnabled = true;
	}

	/// <summary>
	/// Callers inside network callbacks use this, so the label and tween are touched only from
	/// Update.
	/// </summary>
	private void ThreadedShowError( string msg )
	{
		_errorMsg = msg;
		_showErrorLock = true;
	}

	private void SetupError( string msg )
	{
		_errorMsg = msg;
	}

	private void HideError()
	{
		errorContainer.SetActive( false );
	}

	private void ShowError()
	{
		Debug.Log ("showing error... " + _errorMsg);
		Transform trans = errorContainer.transform;
		// The box starts at zero scale and grows to full size over 0.3 s with a BackOut ease.
		trans.localScale = Vector3.zero;
		errorContainer.SetActive( true );
		errorLabel.text = _errorMsg;

		// tween it
		Go.to (trans, 0.3f, new GoTweenConfig ()
		       .scale (1f)
		       .setEaseType (GoEaseType.BackOut));
	}
}
