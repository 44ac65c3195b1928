/// <summary>
/// Builds one HurtInfo per target, with the trigger as attacker, no hurt type and the
/// ACTION_YINGZHI action, and broadcasts them together in a single BroatcastHurtInfo call after the
/// base execution.
/// </summary>
public class CommandYingZhi : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    System.Collections.Generic.List<HurtInfo> hurtInfoList = new System.Collections.Generic.List<HurtInfo>();
    int targetCount = Targets.Count;
    for (int i = 0; i < targetCount; i++) {
      HurtInfo hurtInfo = new HurtInfo();
      hurtInfo.Attacker = Trigger;
      hurtInfo.Target = Targets[i];
      hurtInfo.HurtType = HurtType.HURT_NONE;
      hurtInfo.ActionType = HurtActionType.ACTION_YINGZHI;
      hurtInfoList.Add(hurtInfo);
    }
    BroatcastHurtInfo(hurtInfoList);
  }
}
