using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the battle's units and answers for them by uid, id, side and life state. A unit's data
/// stays known after the unit has left the field.
/// </summary>
public class UnitManager
{
    private static UnitManager m_Instance;

    private Dictionary<int, UnitPropData> m_Datas = new Dictionary<int, UnitPropData>();
    private List<Unit> m_Units = new List<Unit>();
    private int m_NextUid;

    public static UnitManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new UnitManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Builds a unit for a card on a side: its data from UnitConfig, its root object at the
    /// position facing the other side, its model from GameTools.LoadModel.
    /// </summary>
    public Unit CreateUnit(RoleCardInfo card, UnitSideType side, Vector3 position)
    {
        UnitPropData prop = new UnitPropData();
        prop.Uid = ++m_NextUid;
        prop.CardInfo = card;
        prop.Config = UnitConfig.dic[card.CardId];
        prop.Side = side;
        prop.InitSide = side;
        prop.Type = card.Type;
        m_Datas[prop.Uid] = prop;

        GameObject root = new GameObject("Unit_" + prop.Uid + "_" + card.ModelName);
        root.transform.position = position;
        root.transform.rotation = Quaternion.LookRotation(side == UnitSideType.Left ? Vector3.right : Vector3.left, Vector3.up);
        Unit unit = root.AddComponent<Unit>();
        m_Units.Add(unit);
        unit.Init(prop, (GameObject)GameTools.LoadModel(card.ModelName));
        return unit;
    }

    public void UpdateUnits(float deltaTime)
    {
        foreach (Unit unit in m_Units.ToArray())
        {
            if (m_Units.Contains(unit))
            {
                unit.OnUpdate(deltaTime);
            }
        }
    }

    public void RemoveUnit(Unit unit)
    {
        m_Units.Remove(unit);
        unit.Destroy();
    }

    public UnitPropData GetData(int uid)
    {
        UnitPropData data;
        m_Datas.TryGetValue(uid, out data);
        return data;
    }

    public Dictionary<int, UnitPropData> GetAllData()
    {
        return m_Datas;
    }

    public Unit GetUnitByUID(int uid)
    {
        return m_Units.Find(u => u.UID == uid);
    }

    public List<Unit> GetUnitById(int id)
    {
        return m_Units.FindAll(u => u.AttributeComp.Prop.Config.id == id);
    }

    public List<Unit> GetAllUnits()
    {
        return new List<Unit>(m_Units);
    }

    /// <summary>
    /// Living units that started on the left.
    /// </summary>
    public List<Unit> GetInitLeftHeros()
    {
        return GetInitLeftHerosByLifeState(UnitLifeState.Living);
    }

    /// <summary>
    /// Living units that started on the right.
    /// </summary>
    public List<Unit> GetInitRightMonsters()
    {
        return GetInitRightMonstersByLifeState(UnitLifeState.Living);
    }

    public List<Unit> GetInitLeftHerosByLifeState(UnitLifeState state)
    {
        return m_Units.FindAll(u => u.AttributeComp.Prop.InitSide == UnitSideType.Left && u.LifeState == state);
    }

    public List<Unit> GetInitRightMonstersByLifeState(UnitLifeState state)
    {
        return m_Units.FindAll(u => u.AttributeComp.Prop.InitSide == UnitSideType.Right && u.LifeState == state);
    }

    public List<Unit> GetLeftUnitsByLifeState(UnitLifeState state)
    {
        return m_Units.FindAll(u => u.AttributeComp.Prop.Side == UnitSideType.Left && u.LifeState == state);
    }

    public List<Unit> GetRightUnitsByLifeState(UnitLifeState state)
    {
        return m_Units.FindAll(u => u.AttributeComp.Prop.Side == UnitSideType.Right && u.LifeState == state);
    }

    public void Destroy()
    {
        foreach (Unit unit in m_Units)
        {
            // Units already gone with their scene need no teardown.
            if (unit != null)
            {
                unit.Destroy();
            }
        }
        m_Units.Clear();
        m_Datas.Clear();
        m_Instance = null;
    }
}
