/// <summary>
/// Serializable data row carrying a JbId, so Unity can store it.
/// </summary>
[System.Serializable]
public class HunterExploreFettersItem
{
    public int JbId;
}
