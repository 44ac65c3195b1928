/// <summary>
/// Skill event. TriggerUid is the uid the manager passes on to the active skill count condition.
/// </summary>
public class SkillEvent : LEvent
{
    public int TriggerUid;
    public const string ACTIVE_SKILL_RELEASE_COMPLETED = "active_skill_release_completed";
    public const string ENG_FULL = "eng_full";

    public SkillEvent(string eventType)
        : base(eventType)
    {
    }
}
