/// <summary>
/// Revives the trigger's owner with Parameter1 plus Parameter2 times base max HP; for example 50 +
/// 1000 × 0.3 gives 350.
/// </summary>
public class CommandRelive : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    float maxHp = Trigger.GetBaseProp(UnitPropType.HP_MAX);
    float flatHp = OPerationData.Parameter1;
    float maxHpPercent = OPerationData.Parameter2;
    Trigger.Owner.Revive(flatHp + maxHp * maxHpPercent);
  }
}
