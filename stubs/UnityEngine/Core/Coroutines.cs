// Stand-in for Unity's coroutine machinery: Coroutine and the yield instructions. A coroutine is
// stepped by EngineLoop.Tick once its wait is over; a nested IEnumerator runs as a child coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        readonly Coroutine m_Parent; // set when this runs a nested IEnumerator of m_Parent
        Coroutine m_Child;
        List<Coroutine> m_Waiters; // resumed as soon as this one ends
        Func<bool> m_Ready;
        internal bool m_EndOfFrame, m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Parent = parent;
            owner.m_Routines.Add(this);
            EngineLoop.s_Coroutines.Add(this);
        }

        internal bool Ready()
        {
            if (m_Ready == null) return false;
            try { return m_Ready(); }
            catch (Exception e) { Debug.LogException(e); Finish(true); return false; }
        }

        internal void Step()
        {
            if (m_Done) return;
            m_Child = null;
            object current;
            try
            {
                if (!m_Routine.MoveNext()) { Finish(false); return; }
                current = m_Routine.Current;
            }
            catch (Exception e) { Debug.LogException(e); Finish(true); return; }
            Wait(current);
        }

        void Wait(object y)
        {
            int frame = Time.frameCount;
            m_Ready = null;
            switch (y)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.m_Seconds;
                    m_Ready = () => Time.frameCount > frame && Time.time >= until;
                    break;
                case WaitForEndOfFrame _:
                    m_EndOfFrame = true;
                    break;
                case Coroutine c when !c.m_Done:
                    (c.m_Waiters ??= new List<Coroutine>()).Add(this);
                    break;
                case CustomYieldInstruction cy:
                    m_Ready = () => !cy.keepWaiting;
                    break;
                case AsyncOperation op:
                    m_Ready = () => op.isDone;
                    break;
                case IEnumerator e:
                    var child = new Coroutine(m_Owner, e, this);
                    child.Step();
                    if (!child.m_Done) { m_Child = child; (child.m_Waiters ??= new List<Coroutine>()).Add(this); }
                    else if (!m_Done) m_Ready = () => Time.frameCount > frame;
                    break;
                default: // null, WaitForFixedUpdate, a finished Coroutine or anything else: next frame
                    m_Ready = () => Time.frameCount > frame;
                    break;
            }
        }

        // An exception in a nested IEnumerator ends its parent too.
        void Finish(bool failed)
        {
            if (m_Done) return;
            m_Done = true;
            m_Ready = null;
            m_EndOfFrame = false;
            m_Owner.m_Routines.Remove(this);
            if (m_Child != null) m_Child.Stop();
            if (failed && m_Parent != null) m_Parent.Finish(true);
            var waiters = m_Waiters;
            m_Waiters = null;
            if (waiters != null)
                foreach (var w in waiters) w.Step();
        }

        internal void Stop() { Finish(false); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Unity's CustomYieldInstruction implements IEnumerator, with MoveNext returning keepWaiting,
    /// so it can also be stepped as an enumerator. This stub declares only keepWaiting, so a
    /// coroutine sees it only through the CustomYieldInstruction case in Coroutine.Wait.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
}
