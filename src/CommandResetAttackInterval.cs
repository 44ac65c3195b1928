/// <summary>
/// Makes the trigger's owner start a new attack round through its skill component.
/// </summary>
public class CommandResetAttackInterval : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    Trigger.Owner.SkillComp.EnterAttackRound();
  }
}
