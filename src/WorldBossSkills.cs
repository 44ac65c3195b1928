/// <summary>
/// Serializable record holding an integer bossId and a bossAvatarId string, both public fields.
/// </summary>
[System.Serializable]
public class WorldBossSkills
{
    public int bossId;
    public string bossAvatarId;
}
