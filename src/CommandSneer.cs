/// <summary>
/// Taunts units chosen by its own selector rather than the passed Targets: Parameter1 names the
/// TargetSelectorConfig, the skill id in Params[0] supplies the skill config, and every selected
/// unit enters the BE_SNEER_MODEL action model aimed at the trigger's owner for Parameter2.
/// </summary>
public class CommandSneer : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    int skillId = (int) Params[0];

    int selectorId = (int)OPerationData.Parameter1;
		float duration = OPerationData.Parameter2;

    TargetSelectorConfig selectorConfig = TargetSelectorConfig.dic[selectorId];
    TargetSelector selector = Factory.CreateTargetSelector(selectorConfig.aOEType);
		BaseSkill skill = Trigger.Owner.SkillComp.GetSkillById(skillId);
    System.Collections.Generic.List<Unit> tauntedTargets = selector.Select(selectorConfig, Trigger, skill.Config, null);
		int cnt = tauntedTargets.Count;
		for(int i = 0; i < cnt; i++) {
      tauntedTargets[i].AiComp.ChangeActionModel(EnumLibrary.ActionModel.BE_SNEER_MODEL, Trigger.Owner, duration);
		}
  }
}
