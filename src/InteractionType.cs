/// <summary>
/// How the player must touch a tutorial step's widget (StepInfoItem.InteractionType).
/// </summary>
public enum InteractionType
{
    Click,
    LongPress,
}
