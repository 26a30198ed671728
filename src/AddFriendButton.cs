/*
 * In profile context, the button takes the player ID and name from ProfileViewController and hides
 * itself for existing Game Center friends. Tapping adds the player to the local friends list and
 * hides the button.
 */
using UnityEngine;

public class AddFriendButton : MonoBehaviour 
{
	public string playerID;
	public string playerName;

	public bool useProfileContext;

	// Use this for initialization
	void Start () 
	{
		if(useProfileContext)
		{
			playerID = ProfileViewController.PlayerIDContext;
			playerName = ProfileViewController.PlayerNameContext;

			GameCenterService service = GameCenterService.instance;
			if(service != null && service.IsFriend(playerID))
			{
				this.gameObject.SetActive(false);
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddFriend()
	{
		LocalFriendsList.instance.AddFriend(playerID, playerName);
		this.gameObject.SetActive(false);
	}
}
