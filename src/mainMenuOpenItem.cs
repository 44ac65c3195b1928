/// <summary>
/// Serializable data holding one public integer field, buttonId, for serializers to fill.
/// </summary>
[System.Serializable]
public class mainMenuOpenItem
{
    public int buttonId;
}
