// Stands in for NGUI's UISpriteData: one named rectangle of an atlas.
public class UISpriteData
{
    public string name;
    public int width, height;
}
