/// <summary>
/// Serializable data row carrying an id, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildBuild
{
    public int id;
}
