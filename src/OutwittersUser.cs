/*
 * Represents one player, keyed by id, as a Unity IUserProfile. The name and image are looked up in
 * GooglePlayManager each time they are read, falling back to the stored name or to null. The state
 * is always Online, and the friend flag can be changed after construction.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OutwittersUser : IUserProfile {
    private string _username;
    private string _id;
    private bool _isFriend;
    private UserState _state;
    private Texture2D _texture;

    /// <summary>
    /// With only an id, userName is an empty string until GooglePlayManager knows a player with
    /// that id.
    /// </summary>
    public OutwittersUser (string id) {
        _username = string.Empty;
        _id = id;
        _isFriend = false;
        _state = UserState.Online;
    }

    public OutwittersUser (string id, string name, bool isFriend) {
        _username = name;
        _id = id;
        _isFriend = isFriend;
        _state = UserState.Online;
    }

    /// <summary>
    /// Looked up again on every read; the stored name is returned only when no player is found for
    /// the id.
    /// </summary>
    public string userName {
        get {
            GooglePlayerTemplate player = GooglePlayManager.instance.GetPlayerById(_id);
            if (player != null) {
                return player.name;
            }

            return _username;
        }
    }

    public string id {
        get {
            return _id;
        }
    }

    public bool isFriend {
        get {
            return _isFriend;
        }
        set {
            _isFriend = value;
        }
    }

    public UserState state {
        get {
            return _state;
        }
    }

    /// <summary>
    /// Prefers the high-resolution image over the icon, and returns null when the player is unknown
    /// or has neither.
    /// </summary>
    public Texture2D image {
        get {

            GooglePlayerTemplate player = GooglePlayManager.instance.GetPlayerById(_id);
            if (player != null) {
                if (player.hasHiResImage) {
                    return player.image;
                }

                if (player.hasIconImage) {
                    return player.icon;
                }
            }

            return null;
        }
    }
}
