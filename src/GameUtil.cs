using UnityEngine;
using System; 
using System.Text;
using System.Security.Cryptography;

public static class GameUtil
{
	
	public static void ShowServerError(string errMsg)
	{
		UIPopUpController.ShowAlert("Connection Error", errMsg, true, null, null);
	}

	public static void ShowServerError(string title, string msg)
	{
		UIPopUpController.ShowAlert(title, msg, true, null, null);
	}


	public static void ShowAlert(string title, string msg)
	{
		UIPopUpController.ShowAlert(title, msg, true, null, null);
	}
	
	/// <summary>
	/// Chooses the limit message by what has been unlocked. If no game slots are unlocked, the
	/// store prompt is offered, whatever else was bought.
	/// </summary>
	public static void GetGameLimitErrorMessage(string reason)
	{	
		//True if HPAID
		bool savior = !Preferences.IsAnyNonSlotItemUnlocked() && !Preferences.IsGameSlotsUnlocked();

		//True if Non HPAID, and bought items
		bool freeConvert = Preferences.IsAnyNonSlotItemUnlocked() && !Preferences.IsGameSlotsUnlocked();

		//True if HPAID + bought more games
		bool bravoConditionTriggered = Preferences.IsGameSlotsUnlocked();

		string popupString = reason;

		if(savior || freeConvert)
		{
			UIPopUpController.ShowAlertExtended("Game Limit Reached", popupString, "Go to store", "Dismiss", () => {
				MainMenuViewController.GoToStoreDirectly();
			}, null);
		}
		else if(bravoConditionTriggered)
		{
			ShowServerError("Game Limit Reached", reason);
		}
		else 
		{
			ShowServerError("Game Limit Reached", "Our servers can't keep up with your warmongering.");
		}
	}


	/*
	 * Create and/or read a UniqueID used to identify a player
	 * 
	 * We hash a guid with thest prefix+guid+suffix to discourage nefarious users from spoofing our server
	 */ 
	public static string GetDeviceID()
	{
		// The ID is created once and reused from preferences, so it stays stable for this install.
		TinyJSON.Variant deviceIDvar = Preferences.GetPreferenceValue("uniqueID");
		if(deviceIDvar != null)
		{
			return deviceIDvar.ToString();
		}
		


		//otherwise create the GUID
		string g = System.Guid.NewGuid().ToString();
		string strPrefix = "YOUR_DEVICE_ID_PREFIX";
		string strSuffix = "YOUR_DEVICE_ID_SUFFIX";
		string strToHash = strPrefix + g + strSuffix; 

		//using SHA1 here because the server expects us to...
		string  hashedString = Sha1Digest(strToHash);
		
		Preferences.SetPreferenceValue("uniqueID", hashedString);
		Preferences._SavePreferences();
		
		return hashedString;
	}

	/// <summary>
	/// Hex-encodes the SHA-1 hash, two digits per byte. That gives 40 characters, so the left pad
	/// to 32 never adds anything.
	/// </summary>
	static string Sha1Digest(string strToEncrypt)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] bytes = encoding.GetBytes(strToEncrypt);
		
		// hash bytes
		SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
		byte[] hash = cryptoTransformSHA1.ComputeHash(bytes);

		string hexString = string.Empty;
		for(int i = 0 ; i < hash.Length ; i++)
		{
			hexString += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
		}
		return hexString.PadLeft(32, '0');
	}

	public static void GoToMainMenu(bool immediate = false)
	{
		if(!immediate)
		{
			Application.LoadLevelAsync("MainMenu");
		}
		else
		{
			Application.LoadLevel("MainMenu");
		}
	}

	/// <summary>
	/// Fades every screen and the camera over 0.3s, then tears down the match and re-shows the
	/// stored navigation screen.
	/// </summary>
	public static void GoToMainMenuFromInGame()
	{
		//this is a hack!
		var allScreens = ScreenManager.instance.AllScreens;

		for(int i = 0; i < allScreens.Count; i++)
		{
			GameObject screen = allScreens[i];

			UIPanel panel = screen.GetComponent<UIPanel>();

			Go.to(panel, 0.3f, new GoTweenConfig().floatProp("alpha", 0.0f));
		}


		CameraWhiteOutComponent.FadeOutToBlack(0.3f, 0.0f, ()=>{

			Game.RemoveAllGameObjects(); //It removes child game objects such as units/tiles
			Game.RemoveControllers(); //remove unity component controllers
			Game.RemoveBackground(); //remove the camera background (plain red/blue)
			ScreenManager.instance.RemoveAllScreens(true); 

			// The holder object is destroyed after its reference is used, so this tagged object is
			// only found on the first return.
			GameObject shellHolder = GameObject.FindGameObjectWithTag("MainNavScreenRefHolder");
			ShowMainNavScreen(shellHolder);
		});

	}

	/// <summary>
	/// Shows the navigation screen the holder points at again, and drops the holder.
	/// </summary>
	public static void ShowMainNavScreen(GameObject shellHolder)
	{
		GameObjectReferenceHolder refHolder = shellHolder.GetComponent<GameObjectReferenceHolder>();
		GameObject navScreen = refHolder.reference;
		navScreen.SetActive(true);
		ScreenManager.instance.AddScreen(navScreen);
		GameObject.Destroy(shellHolder);
	}
}
