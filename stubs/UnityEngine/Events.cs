// Stand-in for the engine's UnityEvent: listeners wired in the inspector (persistent, called by
// method name, each with an on/off state) and listeners added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2,
    }

    internal sealed class PersistentCall
    {
        internal Object m_objTarget;
        internal string m_sMethod;
        internal object m_oArgument;
        internal UnityEventCallState m_eCallState = UnityEventCallState.RuntimeOnly;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_lPersistentCalls = new List<PersistentCall>();
        private readonly List<Delegate> m_lRuntimeCalls = new List<Delegate>();

        public int GetPersistentEventCount() { return m_lPersistentCalls.Count; }
        public Object GetPersistentTarget(int index) { return m_lPersistentCalls[index].m_objTarget; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { m_lPersistentCalls[index].m_eCallState = state; }

        protected void AddRuntime(Delegate call) { m_lRuntimeCalls.Add(call); }

        /// <summary>
        /// Persistent listeners first, then the run-time ones. A persistent method gets the event's
        /// arguments when it takes them, else the inspector's argument when one is set, else none.
        /// </summary>
        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_lPersistentCalls.ToArray())
            {
                if (call.m_eCallState == UnityEventCallState.Off || !call.m_objTarget)
                    continue;
                object[] callArgs = args;
                MethodInfo method = FindPublicMethod(call.m_objTarget.GetType(), call.m_sMethod, callArgs);
                // Choosing the argument by what fits at each call differs from Unity, where a
                // persistent call's argument mode is fixed when the listener is set up.
                if (method == null && call.m_oArgument != null)
                    method = FindPublicMethod(call.m_objTarget.GetType(), call.m_sMethod, callArgs = new object[] { call.m_oArgument });
                if (method == null)
                    method = FindPublicMethod(call.m_objTarget.GetType(), call.m_sMethod, callArgs = new object[0]);
                // A missing method throws here, unlike Unity, which skips a persistent call whose
                // method it cannot find.
                if (method == null)
                    throw new MissingMethodException(call.m_objTarget.GetType().Name, call.m_sMethod);
                try { method.Invoke(call.m_objTarget, callArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (Delegate call in m_lRuntimeCalls.ToArray())
            {
                try { call.DynamicInvoke(args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        /// <summary>
        /// A public method of that name whose parameters take these arguments.
        /// </summary>
        private static MethodInfo FindPublicMethod(Type type, string name, object[] args)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (m.Name != name || parameters.Length != args.Length)
                    continue;
                bool bFits = true;
                for (int i = 0; i < args.Length; i++)
                    bFits &= args[i] == null ? !parameters[i].ParameterType.IsValueType : parameters[i].ParameterType.IsInstanceOfType(args[i]);
                if (bFits)
                    return m;
            }
            return null;
        }

        /// <summary>
        /// A copy with the persistent listeners only, their targets moved to the copies in map.
        /// </summary>
        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in m_lPersistentCalls)
                copy.m_lPersistentCalls.Add(new PersistentCall
                {
                    m_objTarget = call.m_objTarget != null && map.TryGetValue(call.m_objTarget, out Object mapped) ? mapped : call.m_objTarget,
                    m_sMethod = call.m_sMethod,
                    m_oArgument = Host.DeepCopy(call.m_oArgument, map),
                    m_eCallState = call.m_eCallState,
                });
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddRuntime(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddRuntime(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddRuntime(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddRuntime(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(arg0, arg1, arg2); }
    }
}
