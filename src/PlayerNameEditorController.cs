using UnityEngine;

/// <summary>
/// The name editor screen: the player types a name and confirms or cancels; editCallback gets
/// (true, the name) or (false, null) and the screen closes.
/// </summary>
public class PlayerNameEditorController : MonoBehaviour
{
	public UIInput nameInput;
	public System.Action<bool, string> editCallback;

	public void SetName(string playerName)
	{
		nameInput.value = playerName;
	}

	public void OnDoneTap()
	{
		Close(true, nameInput.value);
	}

	public void OnCancelTap()
	{
		Close(false, null);
	}

	void Close(bool success, string playerName)
	{
		if (editCallback != null)
		{
			editCallback(success, playerName);
		}
		GetComponent<GameScreen>().ExitScreen();
	}
}
