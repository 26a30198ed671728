/*
 * Runs the sign-up form. CreateAccount validates the inputs, shows a progress message and starts
 * an asynchronous Parse sign-up. The sign-up callback does not touch the UI itself. Instead it
 * sets flags that Update applies on a later frame: re-enabling the button, showing an error, or
 * playing this object's tweens on success. Start logs out any signed-in user, so the form begins
 * with no current user.
 */
using UnityEngine;
using System.Net.Security;
using Parse;
using System;

public class AccountCreationController : MonoBehaviour 
{
	public UIInput usernameInput;
	public UIInput pw1Input;
	public UIInput pw2Input;
	public UIInput emailInput;

	public UILabel errorLabel;
	public GameObject errorContainer;

	public UIButton createButton;

	/// <summary>
	/// Text shown by ShowError. Validate and the sign-up callback both write it before the panel is
	/// shown.
	/// </summary>
	string _errorMsg = "";
	
	string _username;
	string _pw;
	string _email;

	/// <summary>
	/// These flags are set from the sign-up callback and consumed by Update. Each is cleared before
	/// it acts, so it fires once.
	/// </summary>
	private bool _resetCreateButton = false;
	private bool _showErrorLock = false;
	private bool _accountSuccess = false;

	void Start()
	{
		if(ParseUser.CurrentUser != null)
		{
			Debug.Log("logged in as: "+ ParseUser.CurrentUser.Username);
			ParseUser.LogOut();
		}
	}

	void Update()
	{
		if(_resetCreateButton == true)
		{
			_resetCreateButton = false;
			createButton.isEnabled = true;
		}

		if(_showErrorLock == true)
		{
			_showErrorLock = false;
			ShowError();
		}

		if(_accountSuccess == true)
		{
			_accountSuccess = false;
			UIPlayTween[] animations = GetComponents<UIPlayTween>();
			foreach(UIPlayTween t in animations)
			{
				t.Play(true);
			}
		}
	}

	public void CreateAccount()
	{
		if(Validate())
		{
			HideError();
			// Create a new user
			ParseUser user = new ParseUser() {
				Username = _username,
				Password = _pw,
				Email = _email
			};

			// The button stays disabled until the callback sets _resetCreateButton, which it does
			// on success, cancel and failure alike.
			createButton.isEnabled = false;
			_errorMsg = "Creating Account...";
			ShowError();

			try
			{
			// Sign up the user asynchronously
				user.SignUpAsync().ContinueWith(task =>
				                                {
					if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
					{
						Debug.Log("Account created: " + ParseUser.CurrentUser.ObjectId);
						ClearFields();
						_accountSuccess = true;
						if(ParseUser.CurrentUser == null)
						{
							Debug.Log("still need to sign in");
						}else
						{
							Debug.Log("created: "+ ParseUser.CurrentUser.Username +" "+ParseUser.CurrentUser.ObjectId);
						}
					}
					else if (task.IsCanceled)
					{
						ThreadedShowError("Account Creation Cancelled");
					}
					else if (task.IsFaulted)
					{
						// There are different types of errors that could have occurred. Let's see
						// what the error was and handle it. For example, let's get the exception.
						foreach (var e in task.Exception.InnerExceptions)
						{
							// Only the first inner exception's message is shown, because the loop
							// breaks after it.
							ParseException error = (ParseException)e;
							ThreadedShowError( error.Message);
							break;
						}
					}
					_resetCreateButton = true;
				});
			}catch(InvalidOperationException e)
			{
				_errorMsg = e.Message;
				ShowError();
				createButton.isEnabled = true;
			}
		}else
		{
			Debug.Log("error: "+ _errorMsg);
			ShowError();
		}
	}

	/// <summary>
	/// Stores the message and raises a flag, so Update shows it on a frame tick rather than from
	/// the sign-up callback.
	/// </summary>
	void ThreadedShowError(string msg)
	{
		_errorMsg = msg;
		_showErrorLock = true;
	}

	void ClearFields()
	{
	}

	void ShowError()
	{
		Transform t = errorContainer.transform;
		t.localScale = Vector3.zero;
		errorContainer.SetActive(true);
		errorLabel.text = _errorMsg;
		Go.to(t, 0.3f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut));
	}

	void HideError()
	{
		errorContainer.SetActive(false);
	}

	/// <summary>
	/// Checks fields in a fixed order and stops at the first failure, leaving its message in
	/// _errorMsg. The rules are: a username of 1 to 25 characters, matching passwords of at least 8
	/// characters, then a non-empty email that passes IsValidEmail. Example: passwords "abc" and
	/// "abc" match, so the length rule fails with the 8-character message.
	/// </summary>
	public bool Validate()
	{
		_username = usernameInput.value;
		if(_username.Length > 25)
		{
			_errorMsg = "Username too long: Max length is 25.";
			return false;
		}else if(_username.Length == 0)
		{
			_errorMsg = "Please enter a username.";
			return false;
		}

		_pw = pw1Input.value;
		string pw2 = pw2Input.value;
		if(_pw != pw2)
		{
			_errorMsg = "Passwords do not match.";
			return false;
		}else if(_pw.Length < 8)
		{
			_errorMsg = "Password must be at least be 8 characters.";
			return false;
		}

		_email = emailInput.value;
		if(_email.Length == 0)
		{
			_errorMsg = "Please enter an email address for password recovery.";
			return false;
		}

		RegexUtilities r = new RegexUtilities();
		if(!r.IsValidEmail(_email))
		{
			_errorMsg = "Invalid Email Address.";
			return false;
		}

		return true;
	}

}
