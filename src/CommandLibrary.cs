/*
 * Process-wide registry that turns configuration rows into executable command objects.
 * InitOperationData groups operation rows by OPId and InitCmdData indexes command rows by CId;
 * both must run before GetCommand. For each operation row of an OPId, GetCommand looks up its
 * command row, instantiates the class named there by reflection and attaches the operation data.
 * The GetCommandByExcuteTime overloads and the buff, property and equipment lookups all filter or
 * reuse the lists GetCommand returns, and GetIntance creates the single shared instance on first
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandLibrary {
	static CommandLibrary Instance;
  // OPID字典 包含所有指令
  private Dictionary<int, List<BaseCommand>> GameCommandLibs = new Dictionary<int, List<BaseCommand>>();
	// 存储所有OP的数据
  private Dictionary<int, List<OperationDataConfigItem>> OperationDic = new Dictionary<int, List<OperationDataConfigItem>>();
  // 初始化指令数据缓存
	private Dictionary<int, CommandDataConfigItem> CommandDic = new Dictionary<int, CommandDataConfigItem>();

	public CommandLibrary() {}

	public static CommandLibrary GetIntance() {
		if (Instance == null) Instance = new CommandLibrary();
		return Instance;
	}

	// 初始化指令数据
	public void InitOperationData(List<OperationDataConfigItem> Result) {
		// Rows keep their input order within each OPId; calling this again appends to existing
		// groups instead of replacing them.
		foreach (OperationDataConfigItem cfg in Result) {
			if (OperationDic.ContainsKey(cfg.OPId)) {
				OperationDic[cfg.OPId].Add(cfg);
			} else {
				OperationDic[cfg.OPId] = new List<OperationDataConfigItem>();
				OperationDic[cfg.OPId].Add(cfg);
			}
		}
	}

	public void InitCmdData(List<CommandDataConfigItem> Result) {
		// A later row with the same CId overwrites an earlier one.
		foreach (CommandDataConfigItem cfg in Result) CommandDic[cfg.CId] = cfg;
	}

	/// 获得指定OP值的指令
	public List<BaseCommand> GetCommand(int OPId) {
		List<BaseCommand> cmds = new List<BaseCommand>();
		// OPId 0 yields an empty list, whereas an OPId with no operation rows yields null, so
		// callers must handle both.
		if (OPId == 0) return cmds;
		// A list already held in GameCommandLibs is returned as is; otherwise fresh command
		// objects are built from the operation rows.
		if (!GameCommandLibs.ContainsKey(OPId)) {
			List<OperationDataConfigItem> ops = null;
			if (OperationDic.ContainsKey(OPId)) 
				ops = OperationDic[OPId];
      
			if (null == ops) return null;
      
			foreach (OperationDataConfigItem OP in ops) {
				// ExcuteCMDId must exist in CommandDic, since the dictionary indexer throws
				// KeyNotFoundException for a missing key.
				CommandDataConfigItem CMD = CommandDic[OP.ExcuteCMDId];
				if (CMD == null) continue;
				// ExcuteClass must be a type name that Type.GetType can resolve, deriving from
				// BaseCommand and having a parameterless constructor.
				BaseCommand Comm = (BaseCommand)System.Activator.CreateInstance(System.Type.GetType(CMD.ExcuteClass));
				Comm.Cid = OP.ExcuteCMDId;
				Comm.OPid = OP.OPId;
				Comm.OPerationData = OP.Clone();
        // Buff-run operations carry the buff config id in Parameter1, truncated to int for the
        // BuffConfig lookup.
        if (OP.Type == (int)EnumLibrary.CMDRunType.CMD_BUFF) {
          Comm.BuffInfo = BuffConfig.dic[(int)OP.Parameter1];
        }
        cmds.Add(Comm);
			}
		}
		else
			cmds = GameCommandLibs[OPId];
		return cmds;
	}
  /// 获得指定OP值的指令
  public List<BaseCommand> GetCommandByExcuteTime(int OPId, EnumLibrary.CommandExcuteTime ExcuteTime) {
    List<BaseCommand> cmds = new List<BaseCommand>();
    List<BaseCommand> lstCmds = new List<BaseCommand>();
    cmds = GetCommand(OPId);
    if (cmds == null) return lstCmds;
    int indecx = 0;
    foreach (BaseCommand cmd in cmds) {
      if (cmd.OPerationData.ExcuteTime == (int)ExcuteTime) {
        // CommandIndex is written onto the command objects themselves, numbering only the matches
        // in list order; execution times 3, 5, 3 filtered for 3 give indexes 0 and 1.
        cmd.CommandIndex = indecx;
        lstCmds.Add(cmd);
        indecx++;
      }
    }

    return lstCmds;
  }

  /// <summary>
  /// Applies the same filter and CommandIndex renumbering to a list the caller already holds.
  /// </summary>
  public List<BaseCommand> GetCommandByExcuteTime(List<BaseCommand> Commands, EnumLibrary.CommandExcuteTime ExcuteTime) {
    List<BaseCommand> cmds = new List<BaseCommand>();
    int indecx = 0;
    foreach (BaseCommand cmd in Commands) {
      if (cmd.OPerationData.ExcuteTime == (int)ExcuteTime) {
        cmd.CommandIndex = indecx;
        cmds.Add(cmd);
        indecx++;
      }
    }

    return cmds;
  }

  public List<OperationDataConfigItem> GetOperationDataById(int OPId) {
		// Logs an error and returns null for an unknown OPId.
		if (OperationDic.ContainsKey(OPId) == false) {
			UnityEngine.Debug.LogError("指令：" + OPId + "不存在");
			return null;
		}
		return OperationDic[OPId];
	}

	//单条数据
	public CommandDataConfigItem GetCommandDataConfig(int CId) {
		return CommandDic[CId];
	}

	//用于获取buff对应的指令cmd
	public BaseCommand GetBaseCommandByBuffId(int OPId,int BuffId){
		BaseCommand vo = null;
		List<BaseCommand> cmds = GetCommand (OPId);
		if (cmds == null)
			return vo;
		// Returns the first command whose attached buff config has BuffId, or null when none
		// matches or the OPId yields no list.
		foreach (BaseCommand cmd in cmds) {
			if(cmd.BuffInfo != null && cmd.BuffInfo.id == BuffId){
				vo = cmd;
				break;
			}
		}
		return vo;
	}

  // 根据属性类型 获得其Command对象 找不到就返回一个空对象
  public BaseCommand GetPropertyAddCommandByOpId(List<BaseCommand> Cmds, UnitPropType Type) {
    BaseCommand result = null;
    // The first match wins; null when no command has that property type.
    foreach (BaseCommand cmd in Cmds) {
      if (cmd.CalPropType == Type) {
        result = cmd;
        break;
      }
    }
    return result;
  }
  //通过装备id获得 指令集
  public List<BaseCommand> GetBaseCommandListByEquipId(int EquipId)
  {
    List<BaseCommand> Commands=new List<BaseCommand>();
    var equip=GameData.Instance.EquipDictionary[EquipId] as EquipInfoItem;

    // The equipment's ExcudeId is used as the OPId.
    var Excudeid=equip.ExcudeId;
    Commands=GetCommand(Excudeid);
    return Commands;
  }
}
