/*
 * Maps tile display types to sprite names for a tileset, with a separate glow map and per-race
 * override maps keyed by race string. Unity does not serialize Dictionary fields, so setData keeps
 * the dictionaries and also dumps each one to a JSON string in a serialized field. Every lookup
 * first calls DeserializeData, which rebuilds any null dictionary from its JSON. Lookups return an
 * empty string when the race or the tile key is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using Parse;

[System.Serializable]
public class TilesetData : ScriptableObject
{
    public string tilesetName;
    public string atlasName;
    public tk2dSpriteCollectionData collection;
    private Dictionary<int, string> _setMap;
    private Dictionary<int, string> _glowMap;
    private Dictionary<string,Dictionary<int, string>> _raceSpecificTiles;

    /// <summary>
    /// These JSON copies outlive asset serialization and are what DeserializeData loads from once
    /// the private dictionaries come back null.
    /// </summary>
    [SerializeField]
    private string _setJSON;
    [SerializeField]
    private string _glowJSON;
    [SerializeField]
    private string _raceJSON;

    public void setData(Dictionary<int, string> setMap, Dictionary<int, string> glowMap,Dictionary<string,Dictionary<int,string>> raceMap)
    {
        _setMap = setMap;
        _glowMap = glowMap;
        _raceSpecificTiles = raceMap;

        _setJSON = TinyJSON.JSON.Dump(_setMap);
        _glowJSON = TinyJSON.JSON.Dump(_glowMap);
        _raceJSON = TinyJSON.JSON.Dump(_raceSpecificTiles);
    }

    public override string ToString()
    {
        DeserializeData();
        string retStr = string.Empty;
        // Keys are stored as int but iterated as TileDisplayType so ToString prints the enum name;
        // the cast back to int is needed for the lookup.
        foreach (TileDisplayType tile in _setMap.Keys)
        {
            retStr += tile.ToString() + " | " + _setMap[(int)tile] + "\n";
        }


        string retStr2 = string.Empty;
        foreach (TileDisplayType tile in _glowMap.Keys)
        {
            retStr2 += tile.ToString() + " | " + _glowMap[(int)tile] + "\n";
        }

        return retStr + retStr2;
    }

    public string getImageForTileType(TileDisplayType dType)
    {
        DeserializeData();

        if (_setMap.ContainsKey((int)dType))
        {
            return _setMap[(int)dType];
        }

        return string.Empty;
    }

    public string getImageForRaceTileType(string race, TileDisplayType dType)
    {
        DeserializeData();


        // A missing race and a missing tile type in that race both fall through to the empty
        // string.
        if (_raceSpecificTiles.ContainsKey(race))
        {
            Dictionary<int, string> dict = _raceSpecificTiles[race];
            if (dict.ContainsKey((int)dType))
                return dict[(int)dType];
        }

        return string.Empty;
    }

    public string getGlowImageForTileType(TileDisplayType dType)
    {
        DeserializeData();


        if (_glowMap.ContainsKey((int)dType))
        {
            return _glowMap[(int)dType];
        }

        return string.Empty;
    }


    /// <summary>
    /// Each map is rebuilt only while null, so after the first call the loaded dictionaries are
    /// reused and the JSON is not parsed again.
    /// </summary>
    private void DeserializeData()
    {

        if (_setMap == null)
        {
            _setMap = TinyJSON.JSON.Load(_setJSON).Make<Dictionary<int, string>>();
        }

        if (_glowMap == null)
        {
            _glowMap = TinyJSON.JSON.Load(_glowJSON).Make<Dictionary<int, string>>();
        }

        if (_raceSpecificTiles == null)
        {
            _raceSpecificTiles = TinyJSON.JSON.Load(_raceJSON).Make<Dictionary<string, Dictionary<int, string>>>();
        }
    }
}
