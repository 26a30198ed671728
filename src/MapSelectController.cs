using UnityEngine;
using TinyJSON;

/// <summary>
/// Picks the map of a new game from the maps of its game type, or a random one. A map of a locked
/// map pack cannot be started. A local game starts at once; an online one is created on the server.
/// </summary>
public class MapSelectController : MonoBehaviour
{
	public UILabel mapLabel;
	public UIButton startButton;

	private string _gameMode = "1v1";
	private bool _isOnline;
	private GameSetupData _data;
	private ProxyArray _maps;
	// -1 stands for a random map
	private int _selected = -1;

	public bool IsOnline
	{
		get { return _isOnline; }
		set { _isOnline = value; }
	}

	/// <summary>
	/// Listens from the first time it is shown, as the map list can change when a pack is bought.
	/// </summary>
	void Awake()
	{
		Messenger.AddListener("RefreshMapSelectData", RefreshMapSelectData);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("RefreshMapSelectData", RefreshMapSelectData);
	}

	public void SetGameMode(string mode)
	{
		_gameMode = mode;
		RefreshMapSelectData();
	}

	public void HandOffGameData(GameSetupData data)
	{
		_data = data;
	}

	void RefreshMapSelectData()
	{
		_maps = MapUtility.GetMapListForGameType(_gameMode);
		SelectMap(-1);
	}

	/// <summary>
	/// A map by its place in the list, or -1 for a random map.
	/// </summary>
	void SelectMap(int index)
	{
		_selected = index;
		bool isLocked = index >= 0 && (bool)_maps[index]["isLocked"];
		mapLabel.text = index < 0 ? "Random" : (string)_maps[index]["friendlyname"];
		startButton.isEnabled = !isLocked;
	}

	/// <summary>
	/// Steps from Random through each map of the list in turn, and back to Random.
	/// </summary>
	public void SelectNextMap()
	{
		SelectMap(_selected + 1 < _maps.Count ? _selected + 1 : -1);
	}

	public void OnStartTap()
	{
		if (!startButton.isEnabled)
		{
			return;
		}
		string mapFilename = _selected < 0 ? MapUtility.GetRandomMapFileForGameType(_gameMode) : (string)_maps[_selected]["filename"];
		GameSetupController setup = NGUITools.FindInParents<GameSetupController>(gameObject);
		if (_isOnline)
		{
			setup.createOnlineGame(_data, mapFilename);
		}
		else
		{
			setup.createLocalGame(_data.ToGameSettings(), mapFilename);
		}
	}
}
