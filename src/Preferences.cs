/*
 * Stores the game's local settings and small caches as JSON files under Unity's persistent data
 * path, and answers unlock and ad questions from purchase state. General preferences live in
 * g_prefs, which _LoadPreferences fills once and _SavePreferences writes back. The setters only
 * change memory and do nothing until g_prefs has been loaded, so loading must come first. Tutorial
 * progress is cached lazily in g_tutorialProgress and saved on each completion. The viewed-game
 * list and per-room chat counts are not cached: each call reads the file, changes the parsed array
 * and rewrites the whole file.
 */
using UnityEngine;

using System.IO;
using TinyJSON;

using ChartboostSDK;

/// <summary>
/// Preferences.
/// Handle unitywide preferences (all saved locally)
/// eg, volume, for each individual player.
/// </summary>
public static class Preferences
{
	/// <summary>
	/// Keys into the tutorial progress object. BasicTutorialsComplete checks the flag, main and
	/// character keys.
	/// </summary>
	public static string kMainTutorial = "maintutorial";
	public static string kFlagTutorial = "flag";
	public static string kDoneTutorial = "done";
	public static string kCharacterTutorial = "character";

	/// <summary>
	/// Keys in g_prefs: the build version recorded on the last first run, and a crash flag that
	/// OnFirstRunFromCrash resets to false.
	/// </summary>
	public static string kFirstRunVersionKey = "firstRunOnVersionKey";
	public static string kFirstRunCrashKey   = "firstRunAfterCrashKey";

	/// <summary>
	/// Cap on the viewed-game list. AddGameToViewedList drops the oldest key once the count goes
	/// past it.
	/// </summary>
	public static int kMaxViewListCount = 20;

	/// <summary>
	/// Parsed tutorial progress. Null means not loaded yet, and ClearAllTutorialProgress sets it
	/// back to null so the next query reloads from disk.
	/// </summary>
	public static ProxyObject g_tutorialProgress;
	/// <summary>
	/// In-memory preferences. It stays null until _LoadPreferences runs, and while it is null every
	/// setter silently returns.
	/// </summary>
	public static ProxyObject g_prefs;

	/// <summary>
	/// Cap on per-room chat entries, enforced by SetChatLogCount.
	/// </summary>
	public static int kMaxChatLogCount = 100;

	/// <summary>
	/// Each path is persistentDataPath, then the platform separator, then a fixed file name, e.g.
	/// ".../tutprogress.dat".
	/// </summary>
	static string TutorialProgressFilename
	{
		get{ return UnityEngine.Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "tutprogress.dat"; }
	}

	static string ChatLogFilename
	{
		get { return UnityEngine.Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "chat.dat"; }
	}
	
	static string ViewListCacheFilename
	{
		get { return UnityEngine.Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "viewlistcache.dat"; }
	}

	static string OWPrefsFilename
	{
		get { return UnityEngine.Application.persistentDataPath + Path.DirectorySeparatorChar + "owprefs.dat"; }
	}

	/// <summary>
	/// Deletes the four files but leaves g_prefs and g_tutorialProgress in memory, so a later
	/// _SavePreferences or CompleteTutorial writes those cached values back to disk.
	/// </summary>
	public static void ClearAllCacheData()
	{
		string[] filenames = new string[]{
			OWPrefsFilename,
			ViewListCacheFilename,
			ChatLogFilename,
			TutorialProgressFilename
		};

		foreach ( string filename in filenames )
		{
			if ( File.Exists( filename ) )
			{
				File.Delete( filename );
			}
		}
	}

	/// <summary>
	/// A missing file yields the JSON of an empty array, so callers get an empty list instead of a
	/// parse failure.
	/// </summary>
	static string GetChatLogJSON()
	{
		string logpath = ChatLogFilename;
		if ( !File.Exists( logpath ) )
		{
			return new ProxyArray().ToJSON();
		}

		StreamReader fromlist = new StreamReader(File.OpenRead(logpath));
		string jsonData = fromlist.ReadToEnd();
		fromlist.Close();
		
		return jsonData;
	}
	
	/// <summary>
	/// Overwrites the whole chat file with the given array.
	/// </summary>
	static void SaveChatLog( ProxyArray chatLog )
	{
		StreamWriter towrite = new StreamWriter(ChatLogFilename);
		towrite.Write( JSON.Dump(chatLog, false ) );
		towrite.Close();
	}

	/// <summary>
	/// Returns an empty string when the file is missing. Callers handle that case through their
	/// null check on the parsed ProxyArray.
	/// </summary>
	static string LoadViewListCacheJSON()
	{
		string viewpath = ViewListCacheFilename;
		if ( !File.Exists( viewpath ) )
		{
			return string.Empty;
		}

		StreamReader fromlist = new StreamReader(File.OpenRead(viewpath));
		string jsonData = fromlist.ReadToEnd();
		fromlist.Close();
		
		return jsonData;
	}

	static void SaveViewListCache( ProxyArray array )
	{
		StreamWriter towrite = new StreamWriter(ViewListCacheFilename);
		towrite.Write( JSON.Dump(array, false ) );
		towrite.Close();
	}

	/// <summary>
	/// Reads the file on every call; a missing or unreadable file means no game was viewed.
	/// </summary>
	public static bool IsGameInViewedList( string gameKey )
	{
		// The `as` cast gives null for any content that does not parse to an array, and that case
		// reports the game as not viewed.
		var jsonArray = LoadViewListCacheJSON().ToJSONValue() as ProxyArray;
		if ( jsonArray != null )
		{
			foreach ( Variant key in jsonArray )
			{
				if ( (string)key == gameKey )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Keeps the kMaxViewListCount most recently added keys; the oldest is dropped first.
	/// </summary>
	public static void AddGameToViewedList( string gameKey )
	{
		// Duplicates are skipped, so each key appears at most once in the list.
		if ( IsGameInViewedList( gameKey ) )
		{
			return;
		}

		var jsonArray = LoadViewListCacheJSON().ToJSONValue() as ProxyArray;
		if ( jsonArray == null )
		{
			jsonArray = new ProxyArray();
		}

		jsonArray.Add( new ProxyString( gameKey ) );
		// Only one key is added per call, so one removal is enough. Example: with 20 keys stored,
		// adding a 21st gives 21 > 20, index 0 (the oldest) is removed and 20 remain.
		if ( jsonArray.Count > kMaxViewListCount )
		{
			jsonArray.RemoveAt(0);
		}

		SaveViewListCache( jsonArray );
	}

	/// <summary>
	/// Returns null when the file is missing or its content is not a JSON object. Callers replace
	/// null with an empty object.
	/// </summary>
	static ProxyObject LoadTutorialProgress()
	{
		string tutfile = TutorialProgressFilename;
		if ( !File.Exists( tutfile ) )
		{
			return null;
		}
		
		StreamReader filereader = new StreamReader(File.OpenRead(tutfile));
		string jsonData = filereader.ReadToEnd();
		filereader.Close();

		return JSON.Load(jsonData) as ProxyObject;
	}

	static void SaveTutorialProgress( ProxyObject tutProgress )
	{
		StreamWriter towrite = new StreamWriter(TutorialProgressFilename);
		towrite.Write( JSON.Dump(tutProgress, false ) );
		towrite.Close();
	}

	/// <summary>
	/// Scans the stored room entries for a matching roomKey and returns its msgCount. It returns 0
	/// when the room or the file is absent.
	/// </summary>
	public static int GetChatLogCount( string roomKey )
	{
		string jsonData = GetChatLogJSON();

		var jsonArray = jsonData.ToJSONValue () as ProxyArray;
		if (jsonArray != null) 
		{
			foreach (ProxyObject serverObject in jsonArray)
			{
				string iterRoomKey = (string)serverObject["roomKey"];
				if ( iterRoomKey == roomKey )
				{
					return (int)serverObject["msgCount"];
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Updates an existing room in place or appends a new entry, then rewrites the file. Updating a
	/// room does not move it, so eviction follows the order rooms were first added, not the order
	/// they were last used.
	/// </summary>
	public static void SetChatLogCount( string roomKey, int count )
	{
		string jsonData = GetChatLogJSON();

		var jsonArray = JSON.Load(jsonData) as ProxyArray;
		if ( jsonArray == null )
		{
			jsonArray = new ProxyArray();
		}

		ProxyObject chatObj = null;
		foreach (ProxyObject serverObject in jsonArray)
		{
			string iterRoomKey = (string)serverObject["roomKey"];
			if ( iterRoomKey == roomKey )
			{
				chatObj = serverObject;
				break;
			}
		}

		if ( chatObj != null )
		{
			chatObj["msgCount"] = new ProxyNumber( count );
		}
		else
		{
			chatObj = new ProxyObject();
			chatObj["roomKey"] = new ProxyString( roomKey );
			chatObj["msgCount"] = new ProxyNumber( count );
			jsonArray.Add( chatObj );
		}

		// Only a new room can push the count over the cap. Example: 100 rooms stored plus one new
		// room gives 101, and the first-added room is dropped.
		if ( jsonArray.Count > kMaxChatLogCount )
		{
			jsonArray.RemoveAt(0);
		}

		SaveChatLog( jsonArray );
	}

	/// <summary>
	/// Loads progress on first use and substitutes an empty object when there is no file, so later
	/// calls don't touch the disk. The name is used unchanged as the key.
	/// </summary>
	public static bool IsTutorialComplete( string tutorialName )
	{
		if ( g_tutorialProgress == null )
		{
			g_tutorialProgress = LoadTutorialProgress();
			if ( g_tutorialProgress == null )
			{
				g_tutorialProgress = new ProxyObject();
			}
		}

		string lowerTutKey = tutorialName;
		if ( g_tutorialProgress.ContainsKey( lowerTutKey ) )
		{
			return (System.Boolean)g_tutorialProgress[ lowerTutKey ];
		}
		return false;
	}

	/// <summary>
	/// Marks the tutorial done and saves the whole progress object immediately.
	/// </summary>
	public static void CompleteTutorial( string tutorialName )
	{
		if ( g_tutorialProgress == null )
		{
			g_tutorialProgress = LoadTutorialProgress();
			if ( g_tutorialProgress == null )
			{
				g_tutorialProgress = new ProxyObject();
			}
		}

		string lowerTutKey = tutorialName;
		g_tutorialProgress[ lowerTutKey ] = new ProxyBoolean( true );

		SaveTutorialProgress( g_tutorialProgress );
	}

	/// <summary>
	/// When there is neither a cache nor a file, nothing is written. Otherwise the object is
	/// emptied and saved, and the cache is dropped so the next query reloads the now-empty file.
	/// </summary>
	public static void ClearAllTutorialProgress()
	{
		/// this is called within the context of GameLaunch, which occurs
		/// outside of our typical game prep & executing paradigm.
		if ( g_tutorialProgress == null )
		{
			g_tutorialProgress = LoadTutorialProgress();
		}
		if ( g_tutorialProgress != null )
		{
			g_tutorialProgress.Clear();
			SaveTutorialProgress( g_tutorialProgress );
			g_tutorialProgress = null;
		}
	}

	/// <summary>
	/// True only when all three tutorials are marked complete. The first call also loads the
	/// progress file.
	/// </summary>
	public static bool BasicTutorialsComplete()
	{
		return Preferences.IsTutorialComplete(Preferences.kFlagTutorial) 
			&& Preferences.IsTutorialComplete(Preferences.kMainTutorial)
			&& Preferences.IsTutorialComplete(Preferences.kCharacterTutorial);
	}

	/// <summary>
	/// Returns the cached object on every call after the first without rereading the file. A
	/// missing file or non-object content gives an empty object, so g_prefs is never null after
	/// this call.
	/// </summary>
	public static ProxyObject _LoadPreferences()
	{
		if ( g_prefs != null )
		{
			return g_prefs;
		}

		string owprefs = OWPrefsFilename;
		if ( !File.Exists( owprefs ) )
		{
			g_prefs = new ProxyObject();
			return g_prefs;
		}
		
		StreamReader filereader = new StreamReader(File.OpenRead(owprefs));
		string jsonData = filereader.ReadToEnd();
		filereader.Close();

		ProxyObject filejson = JSON.Load(jsonData) as ProxyObject;
		if ( filejson == null )
		{
			g_prefs = new ProxyObject();
		}
		else
		{
			g_prefs = filejson;
		}
		return g_prefs;
	}

	/// <summary>
	/// Does nothing if preferences were never loaded. Otherwise it overwrites the file with the
	/// full in-memory object.
	/// </summary>
	public static void _SavePreferences()
	{
		if ( g_prefs == null )
		{
			return;
		}

		StreamWriter towrite = new StreamWriter(OWPrefsFilename);
		towrite.Write( JSON.Dump(g_prefs, false ) );
		towrite.Close();
	}

	/// <summary>
	/// The overloads differ only in how they wrap the value. None of them persist, so callers that
	/// need the change kept must call _SavePreferences.
	/// </summary>
	public static void SetPreferenceValue( string key, Variant obj )
	{
		if ( g_prefs == null )
		{
			return;
		}

		g_prefs[key] = obj;
	}

	public static void SetPreferenceValue( string key, string obj )
	{
		if ( g_prefs == null )
		{
			return;
		}
		
		g_prefs[key] = new ProxyString( obj );
	}

	public static void SetPreferenceValue( string key, bool obj )
	{
		if ( g_prefs == null )
		{
			return;
		}
		
		g_prefs[key] = new ProxyBoolean( obj );
	}

	public static void SetPreferenceValue( string key, int obj )
	{
		if ( g_prefs == null )
		{
			return;
		}

		g_prefs[key] = new ProxyNumber( obj );
	}

	public static void SetPreferenceValue( string key, float obj )
	{
		if ( g_prefs == null )
		{
			return;
		}
		
		g_prefs[key] = new ProxyNumber( obj );
	}

	/// <summary>
	/// Returns null when preferences are not loaded, when the key is absent, or when the stored
	/// value is null.
	/// </summary>
	public static Variant GetPreferenceValue( string key )
	{
		if ( g_prefs != null && g_prefs.ContainsKey( key ) )
		{
			Variant obj = g_prefs[key];
			if ( obj != null )
			{
				return obj;
			}
		}

		return null;
	}

	/// <summary>
	/// Reads g_prefs directly, so it returns the default of 1.0 until preferences are loaded or
	/// when no volume is stored.
	/// </summary>
	public static float GetMusicVolume()
	{
		ProxyObject prefs = g_prefs;
		if ( prefs != null && prefs.ContainsKey( "musicVolume" ) )
		{
			return (float)prefs["musicVolume"];
		}
		return 1.0f;
	}

	public static float GetSFXVolume()
	{
		ProxyObject prefs = g_prefs;
		if ( prefs != null && prefs.ContainsKey( "sfxVolume" ) )
		{
			return (float)prefs["sfxVolume"];
		}
		return 1.0f;
	}

	/// <summary>
	/// Stores the volume only in memory (nothing is saved here) and applies it to the audio service
	/// even when preferences are not loaded.
	/// </summary>
	public static void SetMusicVolume( float volume )
	{
		ProxyObject prefs = g_prefs;
		if ( prefs != null )
		{
			prefs["musicVolume"] = new ProxyNumber( volume );
		}

		AudioService.instance.setMusicVolume( volume );
    }

	public static void SetSFXVolume( float volume )
	{
		ProxyObject prefs = g_prefs;
		if ( prefs != null )
		{
			prefs["sfxVolume"] = new ProxyNumber( volume );
		}

		AudioService.instance.setSFXVolume( volume );
    }

	/// <summary>
	/// The preference is stored inverted. SetMoveToggleEnabled(false) stores moveConfirmDisabled =
	/// true, and this method then returns !true = false. An absent key reads as enabled.
	/// </summary>
	public static bool GetMoveToggleIsEnabled()
	{
		Variant val = GetPreferenceValue( "moveConfirmDisabled" );
		if ( val == null )
		{
			return true;
		}
		return !(bool)val;
	}
	
	public static void SetMoveToggleEnabled( bool isEnabled )
	{
		SetPreferenceValue( "moveConfirmDisabled", !isEnabled );
		_SavePreferences();
	}

	/// <summary>
	/// "baseAvatars" is never unlocked. The three race packs also unlock through the all-packs
	/// purchase, and any other item needs its own purchase. IsInBeta returns false, so it never
	/// unlocks anything here.
	/// </summary>
	public static bool IsItemUnlocked( string storeItem )
	{
		if ( storeItem == "baseAvatars" )
		{
			return false;
		}


		bool hasAllPacks = DLCService.instance.IsItemPurchased( GameConstants.kIAPAllPacks );

		// "all" intentionally omitted - no IAP token exists for "all" alone.
		if ( ( storeItem == GameConstants.kIAPAdorablesPack ) && hasAllPacks )
		{
			return true;
		}
		if ( ( storeItem == GameConstants.kIAPFeedbackPack ) && hasAllPacks )
		{
			return true;
		}
		if ( ( storeItem == GameConstants.kIAPVeggienautsPack ) && hasAllPacks )
		{
			return true;
		}

		return (DLCService.instance.IsItemPurchased( storeItem ) || IsInBeta());
	}

	/// <summary>
	/// True if any listed token has been bought. The game-slots purchase is not in the list and is
	/// checked separately by IsGameSlotsUnlocked.
	/// </summary>
	public static bool IsAnyNonSlotItemUnlocked()
	{
		string[] kDLCTokens = new string[]
		{ 
			GameConstants.kIAPAdorablesPack, 
			GameConstants.kIAPAllPacks, 
			GameConstants.kIAPFeedbackPack, 
			GameConstants.kIAPVeggienautsPack,

			GameConstants.kIAPBaseSeaBastion, 
			GameConstants.kIAPBaseAquarius2, 
			GameConstants.kIAPBaseTheProcessor, // old one - keeping to keep older players still happy.
			GameConstants.kIAPBaseMasterControl, 
			GameConstants.kIAPBaseFructoseFortress, 
			GameConstants.kIAPBaseCastleCutenstein, 
			GameConstants.kIAPBaseFortGourd, 
			GameConstants.kIAPBaseVineTemple, 

			GameConstants.kIAPMapPack1
		};

		foreach ( string token in kDLCTokens)
		{
			if ( DLCService.instance.IsItemPurchased( token ) )
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsGameSlotsUnlocked()
	{
		return DLCService.instance.IsItemPurchased( GameConstants.kIAPGameSlots );
	}

	/// <summary>
	/// Base 1 is the default and is always available. Bases 2 and 3 need their mapped token to be
	/// unlocked, and any other ID has no token and is reported locked.
	/// </summary>
	public static bool IsBasePrefUnlocked( TeamRace race, int baseID )
	{
		if ( baseID == 1 )
		{
			return true;
		}

		string kIAP = GetBaseIAPIdentifier( race, baseID );
		if ( !string.IsNullOrEmpty( kIAP ))
		{
			return IsItemUnlocked( kIAP );
		}

		return false;
	}

	/// <summary>
	/// A missing value is set to base 1 and saved. If preferences are not loaded, that write and
	/// save do nothing, but 1 is still returned.
	/// </summary>
	public static int GetLocalPlayerBasePref( TeamRace race )
	{
		string basePref = string.Empty;
		switch( race )
		{
		case TeamRace.TR_SCALLYWAGS:		basePref = "scallywagsBasePref";	break;
		case TeamRace.TR_ADORABLES:		basePref = "adorablesBasePref";		break;
		case TeamRace.TR_FEEDBACK:		basePref = "feedbackBasePref";		break;
		case TeamRace.TR_VEGGIENAUTS:		basePref = "veggienautsBasePref";	break;
		}


		Variant bid = GetPreferenceValue( basePref );
		if ( bid == null )
		{
			bid = new ProxyNumber( 1 );
			SetPreferenceValue( basePref, bid );
			_SavePreferences();
		}

		return (int) bid;
	}

	/// <summary>
	/// Base 1 is stored without a check. Any other base is stored only if it maps to a token and
	/// IsItemUnlocked accepts that token; otherwise basePref is cleared and nothing is written.
	/// </summary>
	public static void SetLocalPlayerBasePref( TeamRace race, int baseID )
	{
		string basePref = string.Empty;
		switch( race )
		{
		case TeamRace.TR_SCALLYWAGS:		basePref = "scallywagsBasePref";	break;
		case TeamRace.TR_ADORABLES:		basePref = "adorablesBasePref";		break;
		case TeamRace.TR_FEEDBACK:		basePref = "feedbackBasePref";		break;
		case TeamRace.TR_VEGGIENAUTS:		basePref = "veggienautsBasePref";	break;
		}

		if ( baseID != 1 ) // no IAP- default base - make sure it is unlocked before allowing pref to be set to it.
		{
			string kIAP = GetBaseIAPIdentifier( race, baseID );
			if ( kIAP != string.Empty )
			{
				if ( !IsItemUnlocked( kIAP ) )
				{
					basePref = string.Empty; // abort - not unlocked yet.
				}
			}
			else
			{
				basePref = string.Empty; // abort - something odd is going on - there's no IAP entry for that base.
			}
		}

		if ( basePref != string.Empty )
		{
			int val = baseID;
			SetPreferenceValue( basePref, val );
			_SavePreferences();
		}
	}

	/// <summary>
	/// Maps each race's bases 2 and 3 to purchase tokens and returns an empty string for every
	/// other combination.
	/// </summary>
	public static string GetBaseIAPIdentifier( TeamRace race, int baseID )
	{
		switch ( race )
		{
		case TeamRace.TR_SCALLYWAGS:
			if ( baseID == 2 ) { return GameConstants.kIAPBaseSeaBastion; }
			if ( baseID == 3 ) { return GameConstants.kIAPBaseAquarius2; } 
			break;
		case TeamRace.TR_ADORABLES:
			if ( baseID == 2 ) { return GameConstants.kIAPBaseCastleCutenstein; }
			if ( baseID == 3 ) { return GameConstants.kIAPBaseFructoseFortress; } 
			break;
		case TeamRace.TR_FEEDBACK:
			if ( baseID == 2 ) { return GameConstants.kIAPBaseMasterControl; }
			if ( baseID == 3 ) { return GameConstants.kIAPBaseTheProcessor; }
			break;
		case TeamRace.TR_VEGGIENAUTS:
			if ( baseID == 2 ) { return GameConstants.kIAPBaseVineTemple; }
			if ( baseID == 3 ) { return GameConstants.kIAPBaseFortGourd; } 
			break;
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns true only when the stored flag changes. In that case it saves the new flag and
	/// clears the local game cache. Example: nothing stored (read as false) and toBeta true, so
	/// true is stored, the cache is cleared and true is returned.
	/// </summary>
	public static bool SwitchServerEnvironments( bool toBeta )
	{
		Variant val = GetPreferenceValue( "beta" );
		bool currentIsBeta = false;
		if ( val != null )
		{
			currentIsBeta = (bool)val;
		}

		if ( currentIsBeta != toBeta )
		{
			SetPreferenceValue( "beta", toBeta );
			_SavePreferences();

			GameStateUtil.ClearLocalGameCache();
			return true;
		}

		return false;
	}

	public static bool IsInBeta()
	{
		// We're no longer using a beta environment on the backend;
		// This is because the network is now public. Thus, there won't be
		// any data swapping between the two, so we don't need a separate
		// stover.json to safeguard from that.

		// As such, this function must ALWAYS return false, henceforth.
		// We phase it out over time.

		// 2014 Nov 12

		return false;
	}

	/// <summary>
	/// True when no version is stored, the stored version is empty, or it differs from the current
	/// build version. OnFirstRunForVersion records the current build, so later calls return false.
	/// </summary>
	public static bool IsFirstRunOnThisVersion()
	{
		Variant val = GetPreferenceValue( kFirstRunVersionKey );
		if ( val == null )
		{
			return true;
		}

		string version = (string)val;
		if ( string.IsNullOrEmpty( version ) )
		{
			return true;
		}

		string currentVersion = CoreUtil.GetBuildVersion();
		if ( currentVersion == (string) val )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A missing key reads as false.
	/// </summary>
	public static bool IsFirstRunFromCrash()
	{
		Variant val = GetPreferenceValue( kFirstRunCrashKey );
		return val != null && (bool)val;
	}

	/// <summary>
	/// Clears the local game cache and requests an unlock on the next sign-in, then records the
	/// current build so IsFirstRunOnThisVersion turns false, and saves.
	/// </summary>
	public static void OnFirstRunForVersion()
	{
		GameStateUtil.ClearLocalGameCache();
		OutwittersOnlineService.instance.setToUnlockOnSignIn( true );
		string buildVersion = CoreUtil.GetBuildVersion();
        SetPreferenceValue( kFirstRunVersionKey, buildVersion );
		_SavePreferences();
	}
	
	/// <summary>
	/// Performs the same cache reset and sign-in unlock request, then clears the crash flag so
	/// IsFirstRunFromCrash returns false afterwards.
	/// </summary>
	public static void OnFirstRunFromCrash()
	{
		GameStateUtil.ClearLocalGameCache();
		OutwittersOnlineService.instance.setToUnlockOnSignIn( true );
		SetPreferenceValue( kFirstRunCrashKey, false );
		_SavePreferences();
	}

	public static bool ShouldShowOnlineAd()
	{
		return ShouldShowAd();
	}
	
	/// <summary>
	/// Offline ads are always off.
	/// </summary>
	public static bool ShouldShowOfflineAd()
	{
		return false;
	}

	/// <summary>
	/// Ads are shown only when the player has bought nothing: no pack, base, map or game slots.
	/// </summary>
	public static bool ShouldShowAd()
	{
		if ( IsAnyNonSlotItemUnlocked() 
		    || IsGameSlotsUnlocked()
		    )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Gives the same answer as ShouldShowAd(). Neither argument changes the result.
	/// </summary>
	public static bool ShouldShowAd(string adKey, int triggerCount)
	{
		if ( IsAnyNonSlotItemUnlocked() 
		    || IsGameSlotsUnlocked()
		    )
		{
			return false;
		}

		return true;

	}

	/// <summary>
	/// Shows an interstitial ad at the turn-complete location without checking ShouldShowAd, so
	/// callers must make that check themselves.
	/// </summary>
	public static void ShowAd()
	{
		Chartboost.showInterstitial(CBLocation.TurnComplete);
	}
}
