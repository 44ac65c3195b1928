/// <summary>
/// A serializable data row with a single public integer field, id.
/// </summary>
[System.Serializable]
public class MazeMonsters
{
    public int id;
}
