/// <summary>
/// A serializable record holding one integer star level.
/// </summary>
[System.Serializable]
public class UpdateStarItem
{
    public int StarLevel;
}
