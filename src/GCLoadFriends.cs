/*
 * Turns a JSON friend-list string into user profiles for a static callback. LoadGCFriends itself
 * reports failure to its callback at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TinyJSON;

public class GCLoadFriends : MonoBehaviour {
	
	static Action<bool, List<UnityEngine.SocialPlatforms.IUserProfile> > friendsListCallback = null;
	
	public static void LoadGCFriends(Action<bool,List<UnityEngine.SocialPlatforms.IUserProfile>> callback)
	{
		if (callback != null)
			callback(false,null);
	}
	
	
	public void OnLoadedGCFriendsSYVEVO(string friendList)
	{	
		var dict = friendList.ToJSONValue() as TinyJSON.ProxyObject;
		
		// An "error" key means failure. Otherwise the displayName and playerID of each "friends"
		// entry become one profile, and the list is passed on with true.
		if (dict.ContainsKey("error"))
		{
			if (friendsListCallback != null)
				friendsListCallback(false,null);
		}
		else
		{
			var arr = dict["friends"] as TinyJSON.ProxyArray;
			List<UnityEngine.SocialPlatforms.IUserProfile> profileList = new List<UnityEngine.SocialPlatforms.IUserProfile>();
			foreach(TinyJSON.ProxyObject friend in arr)
			{
				var name = friend["displayName"];
				var id = friend["playerID"];
				OutwittersUser user = new OutwittersUser(id, name, true);
				profileList.Add(user);
			}
			
			if (friendsListCallback != null)
				friendsListCallback(true,profileList);
		}
		
		// The callback is cleared after either outcome, so a stored callback fires at most once.
		friendsListCallback = null;		
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
