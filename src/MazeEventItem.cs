/// <summary>
/// A serializable data row with a single public integer field, _EventId.
/// </summary>
[System.Serializable]
public class MazeEventItem
{
    public int _EventId;
}
