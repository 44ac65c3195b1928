/// <summary>
/// Serializable data row carrying a CompId, so Unity can store it.
/// </summary>
[System.Serializable]
public class ComposeItem
{
    public int CompId;
}
