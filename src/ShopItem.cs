/// <summary>
/// A serializable data row with a single public integer field, GoodsId.
/// </summary>
[System.Serializable]
public class ShopItem
{
    public int GoodsId;
}
