using System.Collections.Generic;

/// <summary>
/// One buff on a unit for LastTime seconds. Its change comes from the command of op
/// Config.excuteId that names this buff: a gain buff makes it once and undoes it at the end, an
/// injure buff makes it every Config.interval seconds.
/// </summary>
public class Buff
{
    public BuffConfig Config;
    public int SourceUid;
    public float LastTime;

    private Unit m_Owner;
    private BaseCommand m_Cmd;
    private float m_PassTime;
    private float m_Applied;
    private float m_TickTime;

    public Buff(BuffConfig config, Unit owner, int sourceUid, int level, float lastTime)
    {
        Config = config;
        m_Owner = owner;
        SourceUid = sourceUid;
        LastTime = lastTime > 0 ? lastTime : config.lastTime;
        m_Cmd = CommandLibrary.GetIntance().GetBaseCommandByBuffId(config.excuteId, config.id);
        if (m_Cmd != null)
        {
            m_Cmd.CommandLevel = level;
            if (Config.type == (int)EnumLibrary.BuffType.BUFF_TYPE_GAIN)
            {
                m_Applied = Change();
            }
        }
    }

    public bool IsEnd
    {
        get { return m_PassTime >= LastTime; }
    }

    public void Update(float deltaTime)
    {
        m_PassTime += deltaTime;
        if (m_Cmd == null || Config.type != (int)EnumLibrary.BuffType.BUFF_TYPE_INJURE || Config.interval <= 0) return;
        m_TickTime += deltaTime;
        while (m_TickTime >= Config.interval && m_Owner != null && !m_Owner.StateComp.GetDeadState())
        {
            m_TickTime -= Config.interval;
            Change();
        }
    }

    /// <summary>
    /// Undoes what a gain buff changed (a CUR_HP change stays).
    /// </summary>
    public void End()
    {
        if (m_Cmd != null && m_Applied != 0 && m_Cmd.CalPropType != UnitPropType.CUR_HP)
        {
            m_Cmd.ChangeProperty(Source(), m_Owner, -m_Applied, null);
        }
        m_Applied = 0;
    }

    private float Change()
    {
        UnitPropData source = Source();
        float value = (float)m_Cmd.Calculate(m_Owner.UID, source);
        m_Cmd.ChangeProperty(source, m_Owner, value, null);
        return value;
    }

    private UnitPropData Source()
    {
        Unit unit = UnitManager.GetInstance().GetUnitByUID(SourceUid);
        return unit != null ? unit.AttributeComp.Prop : m_Owner.AttributeComp.Prop;
    }
}
