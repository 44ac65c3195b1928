/// <summary>
/// A serializable table row whose only field is index.
/// </summary>
[System.Serializable]
public class TripleItem
{
    public int index;
}
