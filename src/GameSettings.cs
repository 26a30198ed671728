/*
 * Builds a turn order for the players. AddPlayer fills an unordered list in join order,
 * arrangePlayers moves everyone into an ordered list that alternates team sides, and the getters
 * read the ordered list. Lookups by identifier only find players that have been arranged. The
 * index setters edit the unordered list, so they apply only before arranging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSettings
{
    private List<Player> _orderedPlayerList;
    private List<Player> _unorderedPlayerList;

    public GameSettings()
    {
        _orderedPlayerList = new List<Player>();
        _unorderedPlayerList = new List<Player>();
    }

	public void AddPlayer(string name, TeamSide side, TeamColor color, TeamRace race, bool isPlaceHolder)
	{
		Player player = new Player();

		player.actionPoints = 0;
		player.color = color;
		player.team = side;
		player.race = race;
		player.name = name;
		player.isPlaceHolder = isPlaceHolder;
		// Owners follow add order, PI_0 to PI_3; a fifth add before clear indexes past this array
		// and throws.
		PlayerIdentifier[] playerIdentifiers = new PlayerIdentifier[] 
		{
			PlayerIdentifier.PI_0,
			PlayerIdentifier.PI_1,
			PlayerIdentifier.PI_2,
			PlayerIdentifier.PI_3
		};
		int index = _unorderedPlayerList.Count;
		player.owner = playerIdentifiers[index];

		_unorderedPlayerList.Add(player);
	}

	public void arrangePlayers()
    {
		// Returning the ordered players first lets repeated calls re-sort everyone.
		foreach (Player item in _orderedPlayerList)
		{
			_unorderedPlayerList.Add(item);
		}
        _orderedPlayerList.Clear();

		// Sides are kept in order of first appearance, which fixes which side moves first.
		List<TeamSide> teamSides = new List<TeamSide>();
		foreach (Player player in _unorderedPlayerList)
		{
			TeamSide side = player.team;
			if (!teamSides.Contains(side))
			{
				teamSides.Add(side);
			}
		}

		int sideIndex = 0;
		// Round robin over the sides, taking each side's earliest remaining player: A and B on
		// side X with C and D on side Y give A, C, B, D.
		while (_unorderedPlayerList.Count > 0)
		{
			TeamSide sideToCheck = teamSides[sideIndex];
			Player player = null;
			foreach (Player item in _unorderedPlayerList)
			{
				if (item.team == sideToCheck)
				{
					player = item;
					break;
				}
			}

			// Once a side runs out, player stays null here and that side's turn is skipped; the
			// loop does not end while other sides still have players.
			if (player != null)
			{
				_orderedPlayerList.Add(player);
				_unorderedPlayerList.Remove(player);
			}

			sideIndex++;
			if (sideIndex >= teamSides.Count)
			{
				sideIndex = 0;
			}
		}
        
		// Only with exactly four players are owners renumbered to match turn position; with fewer,
		// owners keep their add order.
		if (_orderedPlayerList.Count == 4)
		{
			_orderedPlayerList[0].owner = PlayerIdentifier.PI_0;
			_orderedPlayerList[2].owner = PlayerIdentifier.PI_2;

			_orderedPlayerList[1].owner = PlayerIdentifier.PI_1;
			_orderedPlayerList[3].owner = PlayerIdentifier.PI_3;
		}
    }

    public List<Player> getTurnList()
    {
        // Copies the list but not the Player objects, so edits to the entries reach the stored
        // players.
        return new List<Player>(_orderedPlayerList);
    }

    public Player getPlayer(PlayerIdentifier identifier)
    {
        Player found = _orderedPlayerList.Find(x => x.owner == identifier);
        if (found != null)
        {
            return found;
        }
        // Unknown identifiers log an error and return a fresh Player with NULL defaults instead of
        // null, so the getters below never throw on them.
        Debug.LogError("Invalid player identifier passed to gamesettings::getplayer");
        return new Player();
    }

    public TeamRace getRaceOfPlayer(PlayerIdentifier identifier)
    {
        Player player = getPlayer(identifier);
        return player.race;
    }

    public TeamColor getColorOfPlayer(PlayerIdentifier identifier)
    {
        Player player = getPlayer(identifier);
        return player.color;
    }

    public TeamSide getSideOfPlayer(PlayerIdentifier identifier)
    {
        Player player = getPlayer(identifier);
        return player.team;
    }
	
	public void clear()
	{
		_orderedPlayerList.Clear();
		_unorderedPlayerList.Clear();
	}
	
	public void setOrderedList(List<Player> players)
	{
		_unorderedPlayerList.Clear();
		_orderedPlayerList = players;
	}
	
	public void setPlaceHolderOfUnorderedPlayer(bool isPlaceHolder, int index)
	{
		_unorderedPlayerList[index].isPlaceHolder = isPlaceHolder;
	}
	public void setGCIDOfUnorderedPlayerAtIndex(int index, string gcID)
	{
		_unorderedPlayerList[index].gcID = gcID;
	}
	public void setInvitedUnorderedPlayerAtIndex(int index, bool invited)
	{
		_unorderedPlayerList[index].isInvited = invited;
	}
	public void setNameUnorderedPlayerAtIndex(int index, string name)
	{
		_unorderedPlayerList[index].name = name;
	}
}
