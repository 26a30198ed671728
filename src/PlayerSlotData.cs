using UnityEngine;

/// <summary>
/// A partner or opponent slot of an online setup screen: a chosen player, or empty when the
/// server is to find one.
/// </summary>
public class PlayerSlotData : MonoBehaviour
{
	private string _playerID = string.Empty;
	private string _playerName = string.Empty;

	public string PlayerID
	{
		get { return _playerID; }
	}

	public string PlayerName
	{
		get { return _playerName; }
	}

	/// <summary>
	/// The player picked for the slot.
	/// </summary>
	public void SetPlayer(string playerID, string playerName)
	{
		_playerID = playerID;
		_playerName = playerName;
	}

	public bool IsAutoMatching
	{
		get { return string.IsNullOrEmpty(_playerID); }
	}

	public void ClearSlot()
	{
		_playerID = string.Empty;
		_playerName = string.Empty;
	}
}
