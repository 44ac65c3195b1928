/// <summary>
/// Serializable data row carrying an index, so Unity can store it.
/// </summary>
[System.Serializable]
public class FetterShow
{
    public int index;
}
