using UnityEngine;

/// <summary>
/// Picks the player for a setup screen's slot, from the friends listed under it: the server is
/// asked for the player, who then fills the slot, and "searchPlayerFinishedUpdateLeague" lets the
/// league rank follow the new partner.
/// </summary>
public class SearchPlayerViewController : MonoBehaviour
{
	public PlayerSlotData slot;

	/// <param name="isFriend">the player was picked from the friends list</param>
	public void searchForPlayerWithGCID(string gcID, bool isFriend)
	{
		OutwittersOnlineService.instance.getProfile(gcID, (bool success, SYVEVOWebResponse response) =>
		{
			string playerName = success ? (string)TinyJSON.Extensions.ToJSONValue(response.Response)["playerName"] : null;
			if (string.IsNullOrEmpty(playerName))
			{
				GameUtil.ShowServerError("Player Not Found", success ? "This player has not played online yet." : response.Response);
				return;
			}
			slot.SetPlayer(gcID, playerName);
			Messenger.Invoke("searchPlayerFinishedUpdateLeague");
		});
	}
}
