/// <summary>
/// A serializable record that holds a single integer Id and nothing else.
/// </summary>
[System.Serializable]
public class UIGroupGuideItem
{
    public int Id;
}
