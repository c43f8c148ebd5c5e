// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): the callback queue,
// the handlers registered for it and the callback data the game reads.
namespace Steamworks
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sent after StoreStats: the stats and achievements were stored.
    /// </summary>
    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    /// <summary>
    /// Sent after StoreStats for each achievement set since the last store.
    /// </summary>
    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    /// <summary>
    /// A handler for the callbacks of type T, kept until the end of the run.
    /// </summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> m_lRegistered = new List<Callback<T>>();

        private readonly DispatchDelegate m_delFunc;

        private Callback(DispatchDelegate func)
        {
            m_delFunc = func;
        }

        /// <summary>Registers the handler; SteamAPI.RunCallbacks calls it.</summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            m_lRegistered.Add(callback);
            return callback;
        }

        /// <summary>Calls every registered handler with the data.</summary>
        internal static void Dispatch(T param)
        {
            foreach (Callback<T> callback in m_lRegistered.ToArray())
            {
                if (callback.m_delFunc != null)
                    callback.m_delFunc(param);
            }
        }
    }

    /// <summary>
    /// The callbacks waiting for SteamAPI.RunCallbacks.
    /// </summary>
    internal static class CallbackQueue
    {
        private static readonly Queue<Action> m_qPending = new Queue<Action>();

        /// <summary>Queues a callback for the handlers of its type.</summary>
        public static void Post<T>(T param)
        {
            m_qPending.Enqueue(() => Callback<T>.Dispatch(param));
        }

        /// <summary>Delivers the callbacks queued so far, in order; later ones wait for the next run.</summary>
        public static void RunAll()
        {
            int count = m_qPending.Count;
            for (int i = 0; i < count; i++)
                m_qPending.Dequeue()();
        }
    }
}
