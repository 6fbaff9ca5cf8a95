// Plain stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, not the engine
// itself: lifecycle flags, enabled switching (OnEnable/OnDisable) and coroutines run by Host frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnabledState;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield at once; the rest runs in Host frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (m_Destroyed || m_GameObject == null || !m_GameObject.m_InScene || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            Engine.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in m_Coroutines.ToArray()) co.Stop();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>A running routine: a stack of enumerators (a yielded IEnumerator runs nested).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal double m_ResumeAt;
        internal int m_LastStepFrame = -1;
        internal Coroutine m_WaitFor;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (m_Done || m_LastStepFrame == Time.frameCount) return false;
            if (m_WaitFor != null && !m_WaitFor.m_Done) return false;
            // Time here is the stub clock, which Engine.Frame advances in fixed 1/60 s steps
            // rather than by wall time as in Unity. A WaitForSeconds(0.5f) started during a frame
            // resumes in the coroutine pass 30 frames later, and the 1e-6 slack absorbs the
            // rounding of those summed steps.
            return Time.s_Time + 1e-6 >= m_ResumeAt;
        }

        /// <summary>Advances to the next yield (following nested routines) and records what it waits for.</summary>
        internal void Step()
        {
            m_LastStepFrame = Time.frameCount;
            m_WaitFor = null;
            m_ResumeAt = 0;
            while (!m_Done && m_Stack.Count > 0)
            {
                var top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    continue;
                }
                if (m_Done) return;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        m_ResumeAt = Time.s_Time + w.m_Seconds;
                        return;
                    case Coroutine other:
                        m_WaitFor = other;
                        return;
                    // In Unity, WaitForEndOfFrame and WaitForFixedUpdate resume at their own
                    // points in the frame. In this stub, any yielded value not matched above,
                    // those included, only waits for the next frame's coroutine pass.
                    default:
                        return; // null or anything else: next frame
                }
            }
            Stop();
        }
    }
}
