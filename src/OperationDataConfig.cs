using UnityEngine;
using System;


public class OperationDataConfig {
	#region Public Fields

	public int OPId;
	public int ExcuteCMDId;
	// Param1 -- Param2 一个数值型的参数 用于控制指令的行为
  public int ChangeProperty;	// 改变角色属性 是UnitPropType的枚举值 得知改变的是哪个属性
  /// <summary>
  /// 1 runs at once; 2 means Parameter1 is a buff config id.
  /// </summary>
  public int Type;		// 立即执行  还是通过Buff来控制（1立即2buff的configId)
  public int ExcuteType;  // 执行时机  Step类型
  public int Parameter1;
  public int Parameter2;
  #endregion
}
