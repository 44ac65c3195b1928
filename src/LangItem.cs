/// <summary>
/// A serializable data row with a single public integer field, id.
/// </summary>
[System.Serializable]
public class LangItem
{
    public int id;
}
