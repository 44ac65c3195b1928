/// <summary>
/// A serializable data row with a single public integer field, num.
/// </summary>
[System.Serializable]
public class PreviewItem
{
    public int num;
}
