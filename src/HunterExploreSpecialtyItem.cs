/// <summary>
/// Serializable data row carrying a heroId, so Unity can store it.
/// </summary>
[System.Serializable]
public class HunterExploreSpecialtyItem
{
    public int heroId;
}
