using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places, turns and moves the unit's root object, and applies pushes (external forces). Moves
/// stay inside the battle area; while paused the unit is not moved by itself or by pushes.
/// </summary>
public class SteeringComp
{
    private const float PushTime = 0.3f;
    private const float PushDeceleration = 20f;

    private class Force
    {
        public float Delay;
        public float Speed;
        public Vector3 Direction;
        public bool Decay;
        public float PassTime;
    }

    private Unit m_Owner;
    private bool m_Pause;
    private List<Force> m_Forces = new List<Force>();

    public SteeringComp(Unit owner)
    {
        m_Owner = owner;
    }

    public void Pause()
    {
        m_Pause = true;
    }

    public void Resume()
    {
        m_Pause = false;
    }

    public void SetPosition(Vector3 position)
    {
        m_Owner.transform.position = position;
    }

    public void FaceTo(Unit target)
    {
        if (target == null)
        {
            return;
        }
        FaceTo(target.GetPosition() - m_Owner.GetPosition());
    }

    public void FaceTo(Vector3 direction)
    {
        direction.y = 0f;
        if (direction.sqrMagnitude > 0f)
        {
            m_Owner.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }

    /// <summary>
    /// Moves by delta when not paused and the new position is inside the battle area.
    /// </summary>
    public bool Move(Vector3 delta)
    {
        Vector3 next = m_Owner.transform.position + delta;
        if (m_Pause || !BattleApp.Instance.InBattleArea(next))
        {
            return false;
        }
        m_Owner.transform.position = next;
        return true;
    }

    /// <summary>
    /// Pushes the unit along direction at speed after delay seconds: slowing to a stop when decay
    /// is set, otherwise at full speed for a short time.
    /// </summary>
    public void AddExternalForce(float delay, float speed, Vector3 direction, bool decay)
    {
        Force force = new Force();
        force.Delay = delay;
        force.Speed = speed;
        direction.y = 0f;
        force.Direction = direction.normalized;
        force.Decay = decay;
        m_Forces.Add(force);
    }

    public void OnUpdate(float deltaTime)
    {
        if (m_Pause)
        {
            return;
        }
        for (int i = m_Forces.Count - 1; i >= 0; i--)
        {
            Force force = m_Forces[i];
            if (force.Delay > 0f)
            {
                force.Delay -= deltaTime;
                continue;
            }
            Move(force.Direction * force.Speed * deltaTime);
            force.PassTime += deltaTime;
            if (force.Decay)
            {
                force.Speed -= PushDeceleration * deltaTime;
            }
            if ((force.Decay && force.Speed <= 0f) || (!force.Decay && force.PassTime >= PushTime))
            {
                m_Forces.RemoveAt(i);
            }
        }
    }
}
