/// <summary>
/// A serializable group row; Steps holds its step list as raw text.
/// </summary>
[System.Serializable]
public class StepGroupInfoItem
{
    public int Id;
    public string Steps;
}
