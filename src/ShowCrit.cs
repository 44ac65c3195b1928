/// <summary>
/// A critical hit's value, shown in place for its time.
/// </summary>
public class ShowCrit : ShowDamageValue
{
    public void initShowCrit(int value, int spriteId, float time)
    {
        initShowDamageValue(value, spriteId, time, 0, 0, 0);
    }
}
