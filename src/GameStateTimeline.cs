using System.Collections.Generic;
using System.Collections;
using TinyJSON;

// Main class containing all States & Actions
public class GameStateTimeline
{
    private List<GSTimelineData> _timeline;

    public GameStateTimeline()
    {
        _timeline = new List<GSTimelineData>();
    }

    public void pushOntoTimeline(GSTimelineData data)
    {
        _timeline.Add(data);
    }

    public System.Collections.ArrayList serializeToJSON()
    {
        var timelineJSON = new System.Collections.ArrayList();

        // Frames are written in timeline order, oldest first.
        foreach (GSTimelineData timelineData in _timeline)
        {
            var frameJSON = new Hashtable();
            // The enum is written as its integer value.
            frameJSON.Add("frameType", (int)timelineData.Type);
            frameJSON.Add("frameData", timelineData.Data);
            frameJSON.Add("frameName",timelineData.Name);

            timelineJSON.Add(frameJSON);
        }

        return timelineJSON;
    }

    // Returns the number of States in the timeline, including the genesis State
    public int getStateCount()
    {
        int count = 0;
        for (int i = 0; i < _timeline.Count; ++i)
        {
            if (_timeline[i].Type == TimelineDataType.TLDT_State)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException on an empty timeline. It drops the oldest entry and every
    /// Action up to the next State, so a timeline that began with a State begins with one again.
    /// </summary>
    public void popFirstStateAndActions()
    {
        // Remove State at Front
        _timeline.RemoveAt(0);

        // remove all Actions subsequently at Beginning
        while (_timeline.Count > 0 && _timeline[0].Type == TimelineDataType.TLDT_Action)
        {
            _timeline.RemoveAt(0);
        }
    }

    /// <summary>
    /// Removes the last entry whatever its type. Throws on an empty timeline.
    /// </summary>
    public void popLastAction()
    {
        _timeline.RemoveAt(_timeline.Count - 1);
    }

    public string getOldestState()
    {
        for (int i = 0; i < _timeline.Count; ++i)
        {
            GSTimelineData data = _timeline[i];
            if (data.Type == TimelineDataType.TLDT_State)
            {
                return data.Data;
            }
        }

        // Empty string when the timeline holds no State.
        return string.Empty;
    }

    // Give me the state while taking into account the potential EndTurnAction
    // at the end of the Timeline. So if Timeline ends with EndTurnAction,
    // and we go back 1, we'll get the previous Turns start, and not this
    // turns start
    int getStateIndexFromEnd(int turnsAgo, bool trimTimeline = true)
    {
        // Walks back to the last EndTurnAction and keeps the timeline only up to and including it,
        // so a turn that has just ended counts as finished. With no EndTurnAction, or with
        // trimTimeline false, the whole timeline is kept.
        var trimedTimeline = new List<GSTimelineData>();

        int FinalTrimedIndex = _timeline.Count - 1;
        if (trimTimeline == true)
        {
            for (int i = _timeline.Count - 1; i >= 0; --i)
            {
                GSTimelineData data = _timeline[i];
                if (data.Type == TimelineDataType.TLDT_Action)
                {
                    if (data.Name == "EndTurnAction")
                    {
                        FinalTrimedIndex = i;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i <= FinalTrimedIndex; ++i)
        {
            trimedTimeline.Add(_timeline[i]);
        }

        int count = 0;
        // Only a State directly followed by StartTurnAction marks a turn start. turnsAgo 0 is the
        // newest one. Example: S0, StartTurnAction, A, EndTurnAction, S1, StartTurnAction, B,
        // EndTurnAction gives turnsAgo 0 as index 4 (S1) and turnsAgo 1 as index 0 (S0).
        for (int i = trimedTimeline.Count - 1; i >= 0; --i)
        {
            GSTimelineData data = trimedTimeline[i];
            if (data.Type == TimelineDataType.TLDT_State)
            {
                int nextItemIndex = i + 1;
                bool isStartTurn = false;
                GSTimelineData nextData = null;
                if (nextItemIndex < trimedTimeline.Count)
                {
                    nextData = trimedTimeline[nextItemIndex];
                    if (nextData.Type == TimelineDataType.TLDT_Action)
                    {
                        if (nextData.Name == "StartTurnAction")
                        {
                            isStartTurn = true;
                        }
                    }
                }
                if (isStartTurn == true)
                {
                    if (count == turnsAgo)
                    {
                        // The trimmed list is a prefix of _timeline, so its positions match those
                        // in _timeline.
                        return this._timeline.IndexOf(data);
                    }
                    ++count;
                }
            }
        }

        // When no turn start matches, the result is 0, the start of the timeline.
        return 0;
    }

    /// <summary>
    /// Uses the same trimming and turn-start counting as getStateIndexFromEnd, but returns the
    /// State's JSON, or an empty string if none matches.
    /// </summary>
    public string getStateFromEnd(int stateIndex, bool trimTimeline = true)
    {
        var trimedTimeline = new List<GSTimelineData>();

        int count = _timeline.Count;
        int FinalTrimedIndex = count - 1;
        if (trimTimeline == true)
        {
            for (int i = count - 1; i >= 0; --i)
            {
                GSTimelineData data = _timeline[i];
                if (data.Type == TimelineDataType.TLDT_Action)
                {
                    if (data.Name == "EndTurnAction")
                    {
                        FinalTrimedIndex = i;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i <= FinalTrimedIndex; ++i)
        {
            trimedTimeline.Add(_timeline[i]);
        }

        int StateCount = 0;
        for (int i = trimedTimeline.Count - 1; i >= 0; --i)
        {
            GSTimelineData data = trimedTimeline[i];
            if (data.Type == TimelineDataType.TLDT_State)
            {
                int nextItemIndex = i + 1;
                bool isStartTurn = false;
                GSTimelineData nextData = null;
                if (nextItemIndex < trimedTimeline.Count)
                {
                    nextData = trimedTimeline[nextItemIndex];
                    if (nextData.Type == TimelineDataType.TLDT_Action)
                    {
                        if (nextData.Name == "StartTurnAction")
                        {
                            isStartTurn = true;
                        }
                    }
                }
                if (isStartTurn == true)
                {
                    if (StateCount == stateIndex)
                    {
                        return data.Data;
                    }
                    ++StateCount;
                }
            }
        }        

        return string.Empty;
    }

    // Returns actions that come before the most recent state - If game is empty, will return an empty list of actions
    public List<string> getListOfActions()
    {
        // With no State, this stays 0 and the list below comes back empty.
        int indexOfYoungestState = 0;
        for (int i = _timeline.Count - 1; i >= 0; --i)
        {
            if (_timeline[i].Type == TimelineDataType.TLDT_State)
            {
                indexOfYoungestState = i;
                break;
            }
        }

        var actions = new List<string>();
        for (int i = 0; i < indexOfYoungestState; ++i)
        {
            if (_timeline[i].Type == TimelineDataType.TLDT_Action)
            {
                var action = _timeline[i].Data;
                actions.Add(action);
            }
        }

        return actions;
    }

    // Special version of getListOfActions to deal with end of turn flow states
    public List<string> getListOfActionsFromEnd(int stateIndex, bool trimTimeline = true)
    {
        // if trimTimeline == true - then we stop at the most recent State and only return Actions prior to that point
        int startIndex = 0;

        // The loop below stops before startIndex: the end of the timeline or, with trimming, the
        // most recent State.
        startIndex = _timeline.Count;
        if (trimTimeline == true)
        {
            for (int i = _timeline.Count - 1; i >= 0; --i)
            {
                if (_timeline[i].Type == TimelineDataType.TLDT_State)
                {
                    startIndex = i;
                    break;
                }
            }
        }

        // When no turn start matches, this is 0, so Actions are gathered from the start of the
        // timeline.
        int lastState = getStateIndexFromEnd(stateIndex, trimTimeline);

        // collect the Actions from the requested State up to the stop point
        var actions = new List<string>();
        for (int i = lastState; i < startIndex; ++i)
        {
            if (_timeline[i].Type == TimelineDataType.TLDT_Action)
            {
                var action = _timeline[i].Data;
                actions.Add(action);
            }
        }

        return actions;
    }

    public string getLastActionName()
    {
        if (_timeline.Count > 0)
        {
            return _timeline[_timeline.Count - 1].Name;
        }

        return string.Empty;
    }

    public bool replayIsEmpty()
    {
        return _timeline.Count == 0;
    }

    public bool lastActionIsUndoable()
    {
        // An empty timeline has nothing to undo.
        if (_timeline.Count == 0)
        {
            return false;
        }

        return _timeline[_timeline.Count - 1].IsUndoable;
    }

    /// <summary>
    /// Rewrites every stored State, even when no player matches. Each State must hold
    /// gameState.settings and gameState.units arrays.
    /// </summary>
    public void updatePlayerData(List<Player> currentPlayerList)
    {
        for (int i = 0; i < _timeline.Count; ++i)
        {
            GSTimelineData data = _timeline[i];
            if (data.Type == TimelineDataType.TLDT_State)
            {
                var stateString = data.Data;
                var root = JSON.Load(stateString);

                TinyJSON.Variant gameStateVariant = root["gameState"];
                TinyJSON.ProxyArray unitsArray = gameStateVariant["units"] as TinyJSON.ProxyArray;
                TinyJSON.ProxyArray settingsArray = gameStateVariant["settings"] as TinyJSON.ProxyArray;
                foreach (TinyJSON.Variant variant in settingsArray)
                {
                    PlayerIdentifier id = (PlayerIdentifier)(int)variant["id"];

                    for (int y = 0; y < currentPlayerList.Count; ++y)
                    {
                        Player currentPlayer = currentPlayerList[y];

                        if (currentPlayer.owner == id)
                        {
                            // Update SettingsArray
                            variant["name"] = new TinyJSON.ProxyString(currentPlayer.name);
                            variant["race"] = new TinyJSON.ProxyNumber((int)currentPlayer.race);
                            // Booleans are stored as the numbers 1 and 0.
                            variant["isPlaceHolder"] = currentPlayer.isPlaceHolder == true ? new TinyJSON.ProxyNumber(1) : new TinyJSON.ProxyNumber(0);
                            variant["gcID"] = new TinyJSON.ProxyString(currentPlayer.gcID);
                            variant["isInvited"] = currentPlayer.isInvited == true ? new TinyJSON.ProxyNumber(1) : new TinyJSON.ProxyNumber(0);

                            // Update UnitsArray
                            foreach (TinyJSON.Variant unit in unitsArray)
                            {
                                PlayerIdentifier unitOwner = (PlayerIdentifier)(int)unit["owner"];
                                if (unitOwner == id)
                                {
                                    unit["race"] = new TinyJSON.ProxyNumber((int)currentPlayer.race);
                                }
                            }
                        }
                    }
                }

                // Update data
                stateString = TinyJSON.JSON.Dump(root, false);
                data.Data = stateString;
            }
        }
    }

    // Seems silly, but there are times where we can't updatePlayerData() as we gather the playerList BEFORE we fetch the game state
    // but AFTER we connect to PUN...Because of this we don't have the settings array from the Matchmaking Lobby yet.
    // We'll check to see if this is true and re-fetch the playerList at that point.
    public bool isMissingPlayer(Player player)
    {
        for (int i = 0; i < _timeline.Count; ++i)
        {
            GSTimelineData data = _timeline[i];
            if (data.Type == TimelineDataType.TLDT_State)
            {
                var stateString = data.Data;
                var root = JSON.Load(stateString);

                TinyJSON.Variant gameStateVariant = root["gameState"];
                TinyJSON.Variant settingsArray = gameStateVariant["settings"];

                bool playerFound = false;
                foreach (TinyJSON.Variant variant in (settingsArray as TinyJSON.ProxyArray))
                {
                    string idString = (string)variant["gcID"];
                    if (idString == player.gcID)
                    {
                        playerFound = true;
                        break;
                    }
                }

                if (playerFound == false)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // Convert the given GameState to JSON string, and store it as a GSTimelineData (null while in a replay)
    static public GSTimelineData CreateStateTimelineData(GameState gs)
    {
        // GameState Message
        if (gs.isInReplay() == false)
            return new GSTimelineData(TimelineDataType.TLDT_State, GameStateUtil.SerializeGameStateToJSON(gs, false), "State");
        // While in a replay, no State is recorded and the result is null.
        return null;
    }

    // Serialize the given IAction object into a JSON string, and store it as a GSTimelineData
    static public GSTimelineData CreateActionTimelineData(IAction action)
    {
        // Undoability is captured when the entry is created. lastActionIsUndoable reads this flag
        // from whatever entry is last.
        return new GSTimelineData(TimelineDataType.TLDT_Action, action.serialize(), action.getName()) { IsUndoable = action.isUndoable() };
    }
}
