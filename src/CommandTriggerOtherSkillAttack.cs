public class CommandTriggerOtherSkillAttack : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    int sid = (int)Params [0];
    int tsid = (int)OPerationData.Parameter1;
    BaseSkill skill = Trigger.Owner.SkillComp.GetSkillById (sid);
    float lasttime = skill.Config.GetBaseProperty (SkillAndBuffPropType.SKILL_LAST_TIME);
    float interval = skill.Config.GetBaseProperty (SkillAndBuffPropType.SKILL_TRIGGER_FREQUENCY);
    // A trigger frequency of 0 means the attached skill fires once; otherwise it repeats at
    // intervals of that many seconds, for the lifetime SKILL_LAST_TIME.
    if (interval == 0) {
      Factory.CreateAttachSkillTrigger (tsid, Trigger.Owner, lasttime, 1, 0f, skill.SkillLevel);
    } else {
      Factory.CreateAttachSkillTrigger (tsid, Trigger.Owner, lasttime, 0, interval, skill.SkillLevel);
    }
  }
}
