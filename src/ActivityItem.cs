/// <summary>
/// A serializable record holding only an activity id.
/// </summary>
[System.Serializable]
public class ActivityItem
{
    public int id;
}
