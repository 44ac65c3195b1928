/// <summary>
/// A serializable record whose only content is one integer Id field.
/// </summary>
[System.Serializable]
public class UIGuideItem
{
    public int Id;
}
