/// <summary>
/// Pushes the trigger's owner backward, opposite its transform's forward, with an external force of
/// strength Parameter1.
/// </summary>
public class CommandSelfRetreat : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    base.OnExcuteCMD(Trigger, Targets, Params);
    Trigger.Owner.SteeringComp.AddExternalForce(0, OPerationData.Parameter1, -Trigger.Owner.transform.forward, true);
  }
}
