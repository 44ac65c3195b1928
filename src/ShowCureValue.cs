/// <summary>
/// The healed amount, shown like a damage value.
/// </summary>
public class ShowCureValue : ShowDamageValue
{
    public void initShowCureValue(int value, int spriteId, float time, float x, float y, float z)
    {
        initShowDamageValue(value, spriteId, time, x, y, z);
    }
}
