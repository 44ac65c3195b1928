// Stands in for the Unity engine's Coroutine: an iterator resumed by the frame loop according to what it yields
// (null: next frame; WaitForSeconds; WaitForEndOfFrame; AsyncOperation; another Coroutine or IEnumerator).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal float m_WaitStart;
        internal int m_ResumeFrame;
        internal Coroutine m_Parent;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner; m_Routine = routine;
        }

        internal override bool KeepWaiting(Coroutine waiter) { return !m_Done; }

        internal void Stop()
        {
            m_Done = true;
            EngineLoop.s_Coroutines.Remove(this);
        }

        // Runs the iterator to its next yield and records what it waits for.
        internal void Step()
        {
            if (m_Done) return;
            bool more;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || m_Done) { Finish(); return; }
            object y = m_Routine.Current;
            m_WaitStart = Time.time;
            m_ResumeFrame = Time.frameCount + 1;
            if (y is WaitForEndOfFrame && EngineLoop.s_InFrame && !EngineLoop.s_InEndOfFrame) m_ResumeFrame = Time.frameCount;
            if (y is IEnumerator nested)
            {
                Coroutine child = new Coroutine(m_Owner, nested);
                child.m_Parent = this;
                m_Wait = child;
                EngineLoop.s_Coroutines.Add(child);
                child.Step();
                return;
            }
            if (y is Coroutine c && !c.m_Done) c.m_Parent = this;
            m_Wait = y;
        }

        void Finish()
        {
            Stop();
            Coroutine parent = m_Parent;
            if (parent != null && !parent.m_Done && parent.m_Wait == this) parent.Step();
        }

        // Whether the frame loop should resume it now (endOfFrame: the pass after LateUpdate).
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done || (m_Wait is WaitForEndOfFrame) != endOfFrame || Time.frameCount < m_ResumeFrame) return false;
            return !(m_Wait is YieldInstruction yi) || !yi.KeepWaiting(this);
        }
    }
}
