/// <summary>
/// A serializable table row whose only field is Level.
/// </summary>
[System.Serializable]
public class TeamUpdateExpItem
{
    public int Level;
}
