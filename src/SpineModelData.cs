/// <summary>
/// Where and how long a spine model shows: the same prefab name, place, turn, size and LastTime as a
/// spine effect's.
/// </summary>
[System.Serializable]
public class SpineModelData : SpineEffectData
{
}
