/// <summary>
/// Groups one property change: triggering and affected player ids, property type, value and buff
/// id.
/// </summary>
public class BattleDataStructLib {
	// 属性变化信息结构体
	public struct PropertyUpdateInfo {
		public int TriggerId;		// 属性变化的玩家ID
		public int PlayerId;		// 发生属性变化的玩家ID
		public UnitPropType PropertyType;
		public float Value;
		public int buffId;
	}
}
