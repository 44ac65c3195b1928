/// <summary>
/// One operation row: which command it runs, when, on what property and with which parameters.
/// </summary>
[System.Serializable]
public class OperationDataConfigItem
{
    public int OPId;
    public int ExcuteCMDId;
    /// <summary>
    /// UnitPropType value of the property the command changes.
    /// </summary>
    public int ChangeProperty;
    /// <summary>
    /// 1 runs at once; 2 means Parameter1 is a buff config id.
    /// </summary>
    public int Type;
    /// <summary>
    /// EnumLibrary.CommandExcuteTime value.
    /// </summary>
    public int ExcuteTime;
    public float Parameter1;
    public float Parameter2;
    public string LastTime;
    public string Ext;
    public string RalateSkillList;

    public OperationDataConfigItem Clone()
    {
        return (OperationDataConfigItem)MemberwiseClone();
    }
}
