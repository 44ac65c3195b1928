/// <summary>
/// Serializable data row carrying a CardId, so Unity can store it.
/// </summary>
[System.Serializable]
public class CardSoundItem
{
    public int CardId;
}
