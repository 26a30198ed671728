using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the setup data of a setup screen: its slots write their players here, and its game-type
/// toggle, partner slot, league flag and the players picked for the other seats (from seat 1 on)
/// are read into the data when it is handed on.
/// </summary>
public class GameSetupDataHolder : MonoBehaviour
{
	public UIToggle toggler1v1;
	public PlayerSlotData partnerSlot;
	public bool isLeagueGame;
	public List<PlayerSlotData> slots = new List<PlayerSlotData>();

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
			for (int i = 0; i < slots.Count; i++)
			{
				GetPlayer(i + 1).gcID = slots[i].PlayerID;
				GetPlayer(i + 1).name = slots[i].PlayerName;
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
