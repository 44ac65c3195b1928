/// <summary>
/// Calculate returns the negated BLOCK_MAX_DAMAGE real value of unit TargetId, truncated to int, or
/// 0 when it is not positive; 120.7 gives -120.
/// </summary>
public class CommandResetMaxBlockDemage : BaseCommand {
  public override object Calculate(int TargetId, params object[] Params) {
    float calValue = 0;
    Unit unit = UnitManager.GetInstance().GetUnitByUID(TargetId);
    int value = (int)unit.AttributeComp.Prop.GetRealProp(UnitPropType.BLOCK_MAX_DAMAGE);
    calValue = (value > 0 ? -value : 0);
    return calValue;
  }
}
