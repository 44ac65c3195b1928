/// <summary>
/// A serializable data row with a single public integer field, Level.
/// </summary>
[System.Serializable]
public class ModuleOpenItem
{
    public int Level;
}
