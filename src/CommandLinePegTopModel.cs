/// <summary>
/// Switches the trigger's owner into the line peg-top action model, moving along the horizontal
/// direction from the owner to the first target (height dropped, then normalized), with Parameter1,
/// the skill, Params[1] and the skill's bullet target selector.
/// </summary>
public class CommandLinePegTopModel : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    BaseSkill skill = (BaseSkill)Params[0];
		TargetSelectorConfig selectorConfig = TargetSelectorConfig.dic[ int.Parse(skill.ExtConfigs[SkillExtType.BulletTargetSelectorId]) ];

    UnityEngine.Vector3 direction = Targets[0].GetPosition() - Trigger.Owner.GetPosition();
    direction.y = 0f;
    direction.Normalize();

    Trigger.Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.LINE_PEG_TOP_MODEL, OPerationData.Parameter1, direction, skill, Params[1], selectorConfig);
  }
}
