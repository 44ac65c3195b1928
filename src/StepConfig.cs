/*
 * One tutorial step's settings, kept in a static table keyed by step id. Load clears the table and
 * rebuilds it from GameData.Instance.StepDictionary. Numeric target type, interaction type and
 * handler fields are cast straight to their enums, and marked widget names are split from one
 * '#'-separated string. The ext string is parsed by SwitchUtil into key-value pairs, such as the
 * eng_full_id that EngFullHandler reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class StepConfig
{
    public int id;                                                  //步骤序号
    public InteractionTargetType targetType;                        //交互目标类型 
    public InteractionType interactionType;                         //交互类型
    public string interactionWidgetName;                            //需要交互的控件名称(Empty或者为空表示此步骤允许用户进行任何交互操作)
    public List<string> markednessWidgets;                          //需要特殊标记的控件名称列表
    public int dialogueId;                                          //第几段对话
    public HandleType enterHandler;                                 //入口处理器
    public HandleType exitHandler;                                  //出口处理器
    public Dictionary<string, string> ext;                          //扩展属性
    
    public static Dictionary<int, StepConfig> dic = new Dictionary<int, StepConfig>();

    public static void Load()
    {
        dic.Clear();
        LuaDictionary ld = GameData.Instance.StepDictionary;
        foreach (StepInfoItem item in ld.Values)
        {
            StepConfig config = new StepConfig();
            config.id = item.Id;
            config.targetType = (InteractionTargetType)item.TargetType;
            config.interactionType = (InteractionType)item.InteractionType;
            config.interactionWidgetName = item.InteractionWidgetName;
            config.markednessWidgets = SwitchUtil.Split2String(item.MarkednessWidgets, '#');
            config.dialogueId = item.DialogueId;
            config.enterHandler = (HandleType)item.EnterHandler;
            config.exitHandler = (HandleType)item.ExitHandler;
            config.ext = SwitchUtil.ExtConfigAnalysis(item.Ext);
            // A duplicate step id throws here from Dictionary.Add.
            dic.Add(config.id, config);
        }
    }
}
