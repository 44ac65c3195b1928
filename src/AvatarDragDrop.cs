/// <summary>
/// Drags a lineup portrait along its list; myAvatar is the portrait it belongs to.
/// </summary>
public class AvatarDragDrop : UIDragDropItem
{
    public Avatar myAvatar;
}
