/*
 * Implements Unity's local-user profile on top of the Google Play connection, with the player's
 * name cached in PlayerPrefs. Authenticate and RecoverAccount each assign the shared static
 * connection-result handler and then call connect. On success, the handler fetches the profile
 * keyed by the Google Play player id and stores the returned playerName under kRegNameKey.
 * Authenticate only connects once a name is stored and the skip flag is not 1; Logout removes both
 * keys. LoadFriends follows the same assign-handler-then-request pattern to rebuild the friend
 * list. The authenticated, id and image properties read the live connection state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TinyJSON;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OutwittersLocalUser : IUserProfile, ILocalUser
{
    /// <summary>
    /// The presence of this key gates Authenticate: without it, Authenticate reports false without
    /// connecting. It is written only after a profile lookup returns a playerName.
    /// </summary>
    public static string kRegNameKey = "RegOWName";
    /// <summary>
    /// Set to 1 when a connection is cancelled during Authenticate, so later Authenticate calls
    /// report false without connecting until Logout deletes the key.
    /// </summary>
    public static string kRegSkipKey = "SkipSignin";

    private List<IUserProfile> _friends;

    /// <summary>
    /// Kept until a stored or fetched name replaces it; the same text is the fallback when reading
    /// the key after connecting.
    /// </summary>
    private string _userName = "Player NULL";

    public OutwittersLocalUser()
    {
        _friends = new List<IUserProfile>();

        if (PlayerPrefs.HasKey(kRegNameKey))
        {
            _userName = PlayerPrefs.GetString(kRegNameKey);
        }

    }

    public void Logout()
    {
        // Replacing the static handler with null means a connection result arriving after logout
        // runs no earlier callback.
        GooglePlayConnection.ActionConnectionResultReceived = null;
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlusAPI.instance.ClearDefaultAccount();
        }
        // With both keys gone, Authenticate returns false at once until a name is stored again,
        // which RecoverAccount can do.
        PlayerPrefs.DeleteKey(kRegNameKey);
        PlayerPrefs.DeleteKey(kRegSkipKey);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Checks run in this order: no stored name gives false, already connected gives true without a
    /// server fetch, skip flag 1 gives false, and only then does it connect. The callback may be
    /// null and otherwise receives the result asynchronously.
    /// </summary>
    public void Authenticate(Action<bool> callback)
    {
        if (!PlayerPrefs.HasKey(kRegNameKey))
        {
            // never authenticated
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        if (authenticated)
        {
            if (callback != null)
            {
                callback(true);
            }
            return;
        }
        if (PlayerPrefs.HasKey(kRegSkipKey))
        {
            int skipNixt = PlayerPrefs.GetInt(kRegSkipKey, 0);
            if (skipNixt == 1)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
        }
        // Assigning replaces whatever handler RecoverAccount or an earlier call installed, so only
        // the latest caller's callback receives the next result.
        GooglePlayConnection.ActionConnectionResultReceived = delegate(GooglePlayConnectionResult result)
        {
            if (result.IsSuccess)
            {
                Debug.Log("Outwitters Social Connected!");

                this._userName = PlayerPrefs.GetString(kRegNameKey, "Player NULL");

                // The connection has succeeded at this point, so id returns the player id rather
                // than an empty string. The callback gets true even if the fetch fails, and the
                // name then stays as read from PlayerPrefs.
                OutwittersOnlineService.instance.getProfile(this.id, (bool success, SYVEVOWebResponse response) =>
                {
                    if (success)
                    {
                        ProxyObject o = response.Response.ToJSONValue() as ProxyObject;
                        if (o != null && o.ContainsKey("playerName"))
                        {
                            this._userName = (string)o["playerName"];
                            PlayerPrefs.SetString(kRegNameKey, this._userName);
                            PlayerPrefs.Save();
                        }
                    }
                    if (callback != null)
                    {
                        callback(true);
                    }
                });
            }
            else
            {
                // Only a cancel sets the skip flag; any other error leaves the next Authenticate
                // free to try connecting again.
                if (result.code == GP_ConnectionResultCode.CANCELED)
                {
                    PlayerPrefs.SetInt(kRegSkipKey, 1);
                }
                Debug.Log("error connecting to GP: " + result.code);
                if (callback != null)
                {
                    callback(false);
                }
            }
        };

        GooglePlayConnection.instance.connect();

    }

    /// <summary>
    /// Unlike Authenticate, this needs no stored name, so it is the path that can write kRegNameKey
    /// for the first time. It reports true only when the server profile contains playerName.
    /// </summary>
    public void RecoverAccount(Action<bool> callback)
    {
        GooglePlayConnection.ActionConnectionResultReceived = delegate(GooglePlayConnectionResult result)
        {
            if (result.IsSuccess)
            {
                Debug.Log("Outwitters Recovering Account...");

                OutwittersOnlineService.instance.getProfile(this.id, (bool success, SYVEVOWebResponse response) =>
                {
                    if (success)
                    {
                        ProxyObject o = response.Response.ToJSONValue() as ProxyObject;
                        // A successful response that does not parse to an object fails the recovery.
                        if (o != null)
                        {
                            if (o.ContainsKey("playerName"))
                            {
                                this._userName = (string)o["playerName"];
                                PlayerPrefs.SetString(kRegNameKey, this._userName);
                                PlayerPrefs.Save();
                                if (callback != null)
                                {
                                    callback(true);
                                }
                            }
                            else
                            {
                                // If the profile has no playerName, the default Google account is
                                // cleared and false is reported.
                                GooglePlusAPI.instance.ClearDefaultAccount();
                                if (callback != null)
                                {
                                    callback(false);
                                }
                            }
                        }
                        else if (callback != null)
                        {
                            callback(false);
                        }
                    }
                    else
                    {
                        GooglePlusAPI.instance.ClearDefaultAccount();
                        if (callback != null)
                        {
                            callback(false);
                        }
                    }
                });
            }
            else
            {
                // A cancel deletes the stored name, so Authenticate then reports false until a
                // recovery succeeds.
                if (result.code == GP_ConnectionResultCode.CANCELED)
                {
                    PlayerPrefs.DeleteKey(kRegNameKey);
                }
                // For SIGN_IN_REQUIRED the callback is not called here, and the handler stays
                // assigned.
                if (result.code != GP_ConnectionResultCode.SIGN_IN_REQUIRED)
                {
                    Debug.Log("error connecting to GP while recovering: " + result.code);

                    if (callback != null)
                    {
                        callback(false);
                    }
                }
                else
                {
                    Debug.Log("sign in required: " + result.code);
                }
            }
        };

        GooglePlayConnection.instance.connect();
    }

    // Friends Only
    public void LoadFriends(Action<bool> callback)
    {
        // Friends are loaded only while connected; otherwise false is reported immediately.
        if (!authenticated)
        {
            // Not logged in. Cant load friends.
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        GooglePlayManager.ActionFriendsListLoaded = delegate(GooglePlayResult result)
        {
            if (result.isSuccess)
            {
                // The list is cleared before it is refilled, so repeated loads leave no
                // duplicates. A failed load also clears it, which leaves friends empty.
                this._friends.Clear();

                foreach (string pId in GooglePlayManager.instance.friendsList)
                {
                    OutwittersUser friend = new OutwittersUser(pId);
                    friend.isFriend = true;
                    this._friends.Add(friend);
                }
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                this._friends.Clear();
                if (callback != null)
                {
                    callback(false);
                }
            }
        };
        GooglePlayManager.instance.LoadConnectedPlayers();
    }

    #region ILocalUser
    public IUserProfile[] friends
    {
        // ToArray returns a new array, so callers cannot change the internal list.
        get { return _friends.ToArray(); }
    }

    public bool authenticated
    {
        // Computed on each read, so it turns false as soon as the connection state changes.
        get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
    }

    public bool underage
    {
        get { return false; }
    }

    #endregion

    #region IUserProfile
    public string userName
    {
        get { return _userName; }
        // The setter does not write to PlayerPrefs, so a name set here is lost at the next
        // construction.
        set { _userName = value; }
    }

    public string id
    {
        // Returns an empty string when not connected, and that value is passed to getProfile only
        // after a successful connection.
        get { return authenticated ? GooglePlayManager.instance.player.playerId : string.Empty; }
    }

    public bool isFriend
    {
        get { return false; }
    }

    public UserState state
    {
        get { return UserState.Playing; }
    }

    public Texture2D image
    {
        // Returns null unless the player is connected and has a high-resolution image.
        get { return authenticated ? (GooglePlayManager.instance.player.hasHiResImage ? GooglePlayManager.instance.player.image : null) : null; }
    }
    #endregion
}
