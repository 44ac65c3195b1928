/// <summary>
/// One serialized card row with display, model and combat values. ResName, Profession, SkillList
/// and the combat stats are plain fields, filled from data; SkillList and TaskList are strings
/// whose format is not parsed here.
/// </summary>
[System.Serializable]
public class CardPropertyItem
{
    public int CardId;
    public string CardName;
    public int CardIcon;
    public string HeadIcon;
    public string ResName;
    public int UnitType;
    public int Profession;
    public int Nian;
    public int StoneId;
    public string SkillList;
    public string TaskList;
    public bool IsRemote;
    public float ResHeight;
    public float Radius;
    public int FightValue;
    public int FightValueGrow;
    public float Atk;
    public float Hp;
    public float MaxLevel;
    public float MoveSpeed;
    public float AtkInterval;
    public float BlockRate;
    public float CritRate;
    public float CritFactor;
    public float BlockMaxDamage;
    public float AtkDistance;
    public float CounterAtt;
    public float DecreaseHurtPercent;
    public float BlockHurtPercent;
}
