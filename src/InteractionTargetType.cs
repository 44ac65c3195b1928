/// <summary>
/// TargetAll: any touch ends the step; TargetWidget: only the step's interactionWidgetName.
/// </summary>
public enum InteractionTargetType
{
    TargetAll,
    TargetWidget,
}
