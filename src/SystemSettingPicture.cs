/// <summary>
/// A serializable table row whose only field is cardID.
/// </summary>
[System.Serializable]
public class SystemSettingPicture
{
    public int cardID;
}
