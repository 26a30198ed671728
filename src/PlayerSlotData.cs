using UnityEngine;

/// <summary>
/// A partner or opponent slot of an online setup screen: a chosen player, or empty when the
/// server is to find one.
/// </summary>
public class PlayerSlotData : MonoBehaviour
{
	private string _playerID = string.Empty;

	public string PlayerID
	{
		get { return _playerID; }
	}

	public bool IsAutoMatching
	{
		get { return string.IsNullOrEmpty(_playerID); }
	}

	public void ClearSlot()
	{
		_playerID = string.Empty;
	}
}
