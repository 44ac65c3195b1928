/// <summary>
/// A serializable data row with a single public integer field, rankBegin.
/// </summary>
[System.Serializable]
public class MindRankItem
{
    public int rankBegin;
}
