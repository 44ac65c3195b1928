/// <summary>
/// A serializable row for one step; the widget names and Ext are kept as raw text, the rest as
/// numbers.
/// </summary>
[System.Serializable]
public class StepInfoItem
{
    public int Id;
    public int TargetType;
    public int InteractionType;
    public string InteractionWidgetName;
    public string MarkednessWidgets;
    public int DialogueId;
    public int EnterHandler;
    public int ExitHandler;
    public string Ext;
}
