/// <summary>
/// Combo event identified by its COMBOS type; it carries no other data.
/// </summary>
public class CombosEvent : LEvent
{
    public const string COMBOS = "combos";

    public CombosEvent(string eventType)
        : base(eventType)
    {
    }
}
