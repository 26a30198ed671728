/*
 * Builds the friend list once on Start. It fetches friends from GameCenterService, sorts them by
 * user name and adds a FriendCell under the grid for each, passing the name, the id and the row
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendListViewController : MonoBehaviour
{
	public GameObject friendCellPrefab;
	public UIGrid listGridContainer;
	
	List<UnityEngine.SocialPlatforms.IUserProfile> _friendListData;

	// Use this for initialization
	void Start()
	{
		loadData();
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	#region LIST CONSTRUCTION/DATA 
	GameObject AddToList(GameObject prefab) {
		GameObject newGameObject = NGUITools.AddChild(listGridContainer.gameObject, prefab);
		// Resets position and scale so the grid controls the layout.
		newGameObject.transform.localPosition = Vector3.zero;
		newGameObject.transform.localScale = Vector3.one;

		listGridContainer.AddChild(newGameObject.transform);
		return newGameObject;
	}

	void loadData () {
		_friendListData = GameCenterService.instance.getFriendsList();
		// Uses string.CompareTo, which is culture-sensitive; equal names keep no guaranteed order.
		_friendListData.Sort((UnityEngine.SocialPlatforms.IUserProfile c1, UnityEngine.SocialPlatforms.IUserProfile c2) => c1.userName.CompareTo(c2.userName));
		
		BuildList();
	}

	void BuildList () {

		int index =0;
		foreach (UnityEngine.SocialPlatforms.IUserProfile friend in _friendListData) {
			GameObject obj = AddToList(friendCellPrefab);
			FriendCell cell = obj.GetComponent<FriendCell>();
			cell.PlayerName = friend.userName;
			cell.GCID = friend.id;

			BGCellColor colorCell = obj.GetComponent<BGCellColor>();
			// Zero-based position in the sorted list.
			colorCell.index = index;
			index++;
		}
	}
	
	#endregion
}
