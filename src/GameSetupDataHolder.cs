using UnityEngine;

/// <summary>
/// Holds the setup data of a setup screen: its slots write their players here, and its game-type
/// toggle, partner slot and league flag are read into the data when it is handed on.
/// </summary>
public class GameSetupDataHolder : MonoBehaviour
{
	public UIToggle toggler1v1;
	public PlayerSlotData partnerSlot;
	public bool isLeagueGame;

	private GameSetupData _data = new GameSetupData();

	public GameSetupData Data
	{
		get
		{
			_data.gameType = toggler1v1.value ? "1v1" : "2v2";
			_data.isLeagueGame = isLeagueGame;
			if (partnerSlot != null)
			{
				_data.PartnerID = partnerSlot.PlayerID;
				_data.is2v2Random = _data.gameType == "2v2" && partnerSlot.IsAutoMatching;
			}
			return _data;
		}
	}

	public PlayerEntryData GetPlayer(int index)
	{
		while (_data.Players.Count <= index)
		{
			_data.Players.Add(new PlayerEntryData());
		}
		return _data.Players[index];
	}
}
