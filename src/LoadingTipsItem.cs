/// <summary>
/// A serializable data row holding one public integer field named Id.
/// </summary>
[System.Serializable]
public class LoadingTipsItem
{
    public int Id;
}
