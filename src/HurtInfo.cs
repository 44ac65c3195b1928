/// <summary>
/// One hit a command broadcasts; the target's Unit.ReceiveHurt applies it.
/// </summary>
public class HurtInfo
{
    public UnitPropData Attacker;
    public Unit Target;
    public HurtType HurtType;
    public HurtActionType ActionType;
    public float Value;
    public SkillConfig Skill;
}
