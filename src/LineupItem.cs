/// <summary>
/// A serializable data row with a single public integer field, Id.
/// </summary>
[System.Serializable]
public class LineupItem
{
    public int Id;
}
