/// <summary>
/// Serializable data row carrying a BossId, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildMonsterItem
{
    public int BossId;
}
