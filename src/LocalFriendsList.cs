using UnityEngine;
using TinyJSON;

/// <summary>
/// Friends added on this device, kept in the player's preferences by id with their names.
/// </summary>
public class LocalFriendsList
{
	private static string kFriendsKey = "localFriends";
	private static LocalFriendsList _instance;

	public static LocalFriendsList instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LocalFriendsList();
			}
			return _instance;
		}
	}

	public void AddFriend(string id, string name)
	{
		ProxyObject friends = Friends();
		friends[id] = new ProxyString(name);
		Preferences.SetPreferenceValue(kFriendsKey, friends);
		Preferences._SavePreferences();
	}

	public bool IsFriend(string id)
	{
		return id != null && Friends().ContainsKey(id);
	}

	public ProxyObject Friends()
	{
		ProxyObject friends = Preferences.GetPreferenceValue(kFriendsKey) as ProxyObject;
		return friends != null ? friends : new ProxyObject();
	}
}
