/// <summary>
/// The "in the air" tip: Show plays it, it hides after m_LifeTime or on Hide.
/// </summary>
public class ShowFuKong : BattleCommonEffect
{
    public void Show()
    {
        Play();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
