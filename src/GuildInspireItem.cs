/// <summary>
/// Serializable data row carrying an InspireId, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildInspireItem
{
    public int InspireId;
}
