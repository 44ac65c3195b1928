using UnityEngine;

/// <summary>
/// A battle text effect: Play shows it and replays its tweens; after m_LifeTime seconds it goes
/// back to the pool (or is just hidden when it is not pooled).
/// </summary>
public class BattleCommonEffect : MonoBehaviour
{
    public float m_LifeTime = 1f;
    protected float m_PassTime;

    public void Play()
    {
        m_PassTime = 0;
        gameObject.SetActive(true);
        foreach (UITweener tween in GetComponentsInChildren<UITweener>())
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        OnTick(0);
    }

    protected virtual void OnEnable()
    {
        m_PassTime = 0;
    }

    protected virtual void Update()
    {
        m_PassTime += Time.deltaTime;
        OnTick(Mathf.Min(m_PassTime / m_LifeTime, 1f));
        if (m_PassTime >= m_LifeTime)
        {
            PoolTool.DespawnUI(transform);
        }
    }

    protected virtual void OnTick(float progress)
    {
    }
}
