/*
 * Reads the map catalogue and the purchase table from game data files to answer which maps of a
 * game type exist, which are locked, and which to pick at random. mapOrderList.json lists maps by
 * friendly name with a gametype, filename and order, and iapmaps.json may tie a friendly name to a
 * purchase id. IsMapUnlocked joins the two files. Both list methods load both files again on every
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

using TinyJSON;
using System.IO;

public static class MapUtility
{
	/// <summary>
	/// Draws from the maps of the game type that the player may start (see IsMapUnlocked). Throws
	/// when none matches, because Random.Range(0, 0) yields index 0 of an empty list.
	/// </summary>
	public static string GetRandomMapFileForGameType(string gameType)
	{
		string listOfMaps = CoreUtil.LoadText(GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + "mapOrderList.json");
		Variant mapsList = JSON.Load(listOfMaps);
		ProxyObject registeredMapData = CoreUtil.LoadText(GameConstants.kGameDataDirectory + Path.DirectorySeparatorChar + "iapmaps.json").ToJSONValue() as ProxyObject;

		List<string> mapsToChooseFrom = new List<string>();

		Variant maps = mapsList["maps"];
		ProxyObject mapsDict = maps as ProxyObject;

		foreach(KeyValuePair<string, Variant> kvp in mapsDict)
		{
			string mapFriendlyName = kvp.Key;
			Variant mapData = maps[mapFriendlyName];
			string gametype = (string)mapData["gametype"];

			if (gametype == gameType && IsMapUnlocked(mapFriendlyName, registeredMapData)) {
				string mapFilename = (string)mapData["filename"];
				mapsToChooseFrom.Add (mapFilename);
			}
		}
		// The integer Range excludes its upper bound, so with three maps it returns index 0, 1 or
		// 2.
		return mapsToChooseFrom[UnityEngine.Random.Range(0, mapsToChooseFrom.Count)];
	}

	/// <summary>
	/// Returns one entry per map of the given type, with filename, friendlyname, isLocked,
	/// thumbname and order, sorted ascending by order.
	/// </summary>
	public static ProxyArray GetMapListForGameType(string gameType)
	{
        TinyJSON.ProxyObject registeredMapData = null;

		string listOfMaps = CoreUtil.LoadText(GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + "mapOrderList.json");
        string iapMapFile = CoreUtil.LoadText(GameConstants.kGameDataDirectory + Path.DirectorySeparatorChar + "iapmaps.json");
        registeredMapData = iapMapFile.ToJSONValue() as ProxyObject;

		TinyJSON.ProxyObject mapsList = listOfMaps.ToJSONValue() as ProxyObject;

		ProxyArray maps = new ProxyArray();
		TinyJSON.ProxyObject mapsDict = mapsList["maps"] as ProxyObject;

        foreach (string kvp in mapsDict.AllKeys())
        {
			TinyJSON.ProxyObject mapData = mapsDict[kvp] as ProxyObject;

			string gametype = (string)mapData["gametype"];
			if(gametype != gameType)
			{
				continue;
			}

			string mapFilename = (string)mapData["filename"];


			string mapFriendlyName = kvp;

			TinyJSON.ProxyObject mapMapping = new TinyJSON.ProxyObject();
			mapMapping.Add("filename", new TinyJSON.ProxyString(mapFilename));
			mapMapping.Add("friendlyname", new TinyJSON.ProxyString(mapFriendlyName));

			bool itemLocked = !IsMapUnlocked(kvp, registeredMapData);
            mapMapping.Add("isLocked", new TinyJSON.ProxyBoolean(itemLocked));
			
			// The thumbnail name is the friendly name with spaces removed, lowercased and
			// prefixed, so Green Hills becomes thumb_greenhills.
			string thumbname = mapFriendlyName.Replace(" ", string.Empty);
			thumbname = "thumb_" + thumbname.ToLowerInvariant();
			mapMapping.Add ("thumbname", new TinyJSON.ProxyString (thumbname));

			mapMapping.Add("order", mapData["order"]);

			maps.Add(mapMapping);
		}

		maps.Sort(
			delegate(Variant left, Variant right) 
		    {
				int orderleft = (int)left["order"];
				int orderright = (int)right["order"];
				return orderleft.CompareTo(orderright);
			}
		);

		return maps;
	}

	/// <summary>
	/// A map is locked only when iapmaps.json lists it with a non-empty iap id that Preferences
	/// reports as not unlocked. Maps that are not listed, or have no iap, count as unlocked.
	/// mapData must contain a maps object.
	/// </summary>
	public static bool IsMapUnlocked(string mapName, TinyJSON.ProxyObject mapData)
	{
		TinyJSON.ProxyObject mapsDict = mapData["maps"] as ProxyObject;
		// Looks through every key for an exact, case-sensitive match with mapName.
		foreach (string iapID in mapsDict.AllKeys())
		{
			if(iapID != mapName)
			{
				continue;
			}

			//is there any data for this unit?
			if(mapsDict.ContainsKey(iapID))
			{
				TinyJSON.ProxyObject iapObject = mapsDict[iapID] as ProxyObject;
				if(iapObject != null && iapObject["iap"] != null)
				{
					string iap = (string)iapObject["iap"];
					if(!string.IsNullOrEmpty(iap))
					{
						return Preferences.IsItemUnlocked(iap);
					}
				}
			}
		}
		return true;
	}
}
