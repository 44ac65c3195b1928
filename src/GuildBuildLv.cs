/// <summary>
/// Serializable data row carrying a keyLv, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildBuildLv
{
    public int keyLv;
}
