/// <summary>
/// Switches the trigger's owner into the whirl peg-top action model with Parameter1 and Parameter2.
/// </summary>
public class CommandWhirlPegTopModel : BaseCommand {
  protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
    Trigger.Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.WHIRL_PEG_TOP_MODEL, OPerationData.Parameter1, OPerationData.Parameter2);
  }
}
