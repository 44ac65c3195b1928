/// <summary>
/// For every target, removes each buff whose config id equals Parameter1; it walks a GetRange copy
/// of the buff list so removing entries does not alter the list being enumerated.
/// </summary>
public class CommandRemoveBuff : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    System.Collections.Generic.List<Buff> buffList;
    System.Collections.Generic.List<BattleBuffManager.RemoveBuffInfo> removeBuffList = new System.Collections.Generic.List<BattleBuffManager.RemoveBuffInfo>();
    foreach (Unit target in Targets) {
      buffList = target.BuffComp.Buffs.GetRange(0, target.BuffComp.Buffs.Count);
      foreach (Buff buff in buffList) {
        if (buff.Config.id == OPerationData.Parameter1) {
          target.BuffComp.Remove(buff);
        }
      }
    }
  }
}
