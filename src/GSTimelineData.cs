/// <summary>
/// 	A simple wrapper class for storing GameSparks Timeline Data
/// </summary>
public class GSTimelineData
{
    private TimelineDataType _type;
    private string _jsonData;
    private string _name;
    private bool _undoable;

    /// <summary>
    /// Stores the data string as given, with no parsing or null check, and starts every entry as
    /// undoable until IsUndoable is set to false.
    /// </summary>
    public GSTimelineData(TimelineDataType dataType, string data, string name)
    {
        this._jsonData = data;
        this._type = dataType;
        this._name = name;
        this._undoable = true;
    }

    public TimelineDataType Type{
        get{ return _type;}
    }

    /// <summary>
    /// Data can be replaced after construction, while Type and Name stay fixed.
    /// </summary>
    public string Data{
        get{ return _jsonData;} set { this._jsonData = value;}
    }

    public string Name{
        get{ return _name;}
    }

    public bool IsUndoable{
        get{ return _undoable;} set { this._undoable = value; }
    }

}
