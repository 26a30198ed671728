/*
 * Logs the player out of the Outwitters social platform or, when marked as a sign-in entry, sends
 * them through the same logout to sign in. The button is hidden on the iPhone player. Logging out
 * destroys the enclosing GameScreen and loads "MainMenu". Sign-in first checks that the server can
 * be reached; the callback only sets flags, and Update then logs out or re-enables the button and
 * shows an error.
 */
using UnityEngine;

public class LogoutButton : MonoBehaviour 
{
	public bool isSignInEntry;
	private bool _resetButtons;
	private bool _logout;
	private bool _threadedError;
	private string _msg;

	// Use this for initialization
	void Start () 
	{
		// On the iPhone player the button is hidden at start, so it cannot be used there.
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			gameObject.SetActive( false );
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( _resetButtons )
		{
			_resetButtons = false;
			UIButton button = GetComponent<UIButton>();
			if( button != null )
			{
				button.isEnabled = true;
			}
		}

		if( _logout )
		{
			OutwittersSocialPlatform platform = Social.Active as OutwittersSocialPlatform;
			if (platform != null)
			{
				platform.Logout ();
				Destroy (NGUITools.FindInParents<GameScreen> (gameObject).gameObject);
				Application.LoadLevel ("MainMenu");
			}
			// _logout is cleared even when Social.Active is not an OutwittersSocialPlatform, so
			// the attempt is made only once.
			_logout = false;
		}

		if( _threadedError )
		{
            GameUtil.ShowServerError( "Connection Error", _msg );
			_threadedError = false;
		}
	}

	public void Logout()
	{
		OutwittersSocialPlatform platform = Social.Active as OutwittersSocialPlatform;
		if (platform != null)
		{
			// Nothing happens while authentication is in progress or when Social.Active is not an
			// OutwittersSocialPlatform.
			if( !GameCenterService.instance.Authenticating )
			{
				if( isSignInEntry )
				{
					// A sign-in entry runs the logout only after the reachability check succeeds.
					SignInHelper(); 
				}
				else
				{
					platform.Logout ();
					Destroy (NGUITools.FindInParents<GameScreen> (gameObject).gameObject);
					Application.LoadLevel ("MainMenu");
				}
			}
			else
			{
				Debug.Log ("authenticating");
			}
		}
	}

	private void SignInHelper()
	{
		UIButton button = GetComponent<UIButton>();
		if( button != null )
		{
			// The button stays disabled until the reachability check fails; on success the scene
			// change follows instead.
			button.isEnabled = false;
		}

		OutwittersOnlineService.instance.canReachOutwittersOnline( (bool reached) =>
		{
			if( reached )
			{ 
				_logout = true;
			}
			else
			{
                _resetButtons = true;
                ShowThreadedError( "Sir, the enemy appears to be jamming our signal! Or our internet connection is off." );
			}
		});
	}

	private void ShowThreadedError( string msg )
	{
		// Set from the reachability callback; Update shows the message as a connection error and
		// clears the flag.
		_msg = msg;
		_threadedError = true;
	}
}
