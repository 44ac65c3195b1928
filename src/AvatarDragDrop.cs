using UnityEngine;

/// <summary>
/// Drags a lineup portrait: dropped on a position slot of its lineup screen it puts the hero there
/// while the lineup has room (or the hero is on the field already); the portrait then goes back to
/// its place in the list.
/// </summary>
public class AvatarDragDrop : UIDragDropItem
{
    public Avatar myAvatar;
    private Vector3 m_StartPos;

    protected override void OnDragDropStart()
    {
        m_StartPos = transform.localPosition;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        transform.localPosition = m_StartPos;
        GameObject target = myAvatar != null ? myAvatar.getTarget() : null;
        if (target == null)
        {
            return;
        }
        LineupActivityHandler handler = target.GetComponent<LineupActivityHandler>();
        int posId = handler != null ? handler.getPosId(surface) : -1;
        if (posId < 0)
        {
            return;
        }
        if (handler.getCurHeroOnFieldNum() < handler.getMaxHeroOnFieldNum() || handler.IsOnField(myAvatar.heroListIndex))
        {
            handler.getHeroPortrait(myAvatar.heroListIndex, myAvatar.id, posId);
        }
    }
}
