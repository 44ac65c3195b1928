/// <summary>
/// One serialized bullet row. Bullet reads BulletId to detect the parabola kind, BulletSpeed as
/// world units per second (0 or below lands at once), and BulletExploreEffect for the effect shown
/// on arrival.
/// </summary>
[System.Serializable]
public class BulletEditorConfigItem
{
    public int BulletId;
    public string BulletResName;
    public float BulletShowTime;
    public float BulletSpeed;
    public string ExtParams;
    public int CurActionStep;
    public float AttackEffectLastTime;
    public string AttackTargetPosition;
    public float AttackX;
    public float AttackY;
    public float AttackZ;
    public float AttackScaleX;
    public float AttackScaleY;
    public float AttackScaleZ;
    public float AttackScaleW;
    public string ExploreRes;
    public float ExploreDelayTime;
    public float ExploreLastTime;
    public string HurtPosition;
    public float ExploreX;
    public float ExploreY;
    public float ExploreZ;
    public float ExploreScaleX;
    public float ExploreScaleY;
    public float ExploreScaleZ;
    public float ExploreScaleW;
    public EffectEditorConfigItem BulletAttackEffect;
    public EffectEditorConfigItem BulletExploreEffect;
}
