/// <summary>
/// Serializable data row carrying a type number, so Unity can store it.
/// </summary>
[System.Serializable]
public class DrawCardItem
{
    public int type;
}
