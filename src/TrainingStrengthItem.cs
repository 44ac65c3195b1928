/// <summary>
/// A serializable table row whose only field is id.
/// </summary>
[System.Serializable]
public class TrainingStrengthItem
{
    public int id;
}
