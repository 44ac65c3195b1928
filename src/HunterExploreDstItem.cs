/// <summary>
/// Serializable data row carrying a DiscoveryId, so Unity can store it.
/// </summary>
[System.Serializable]
public class HunterExploreDstItem
{
    public int DiscoveryId;
}
