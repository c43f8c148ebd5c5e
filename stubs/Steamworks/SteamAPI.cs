// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): start-up and callback
// delivery. Settings: STEAM_OFF (when set, Init fails).
namespace Steamworks
{
    using System;

    /// <summary>
    /// The connection to the platform client.
    /// </summary>
    public static class SteamAPI
    {
        private static bool m_bInitialized = false;

        /// <summary>Connects to the client; fails when the environment variable STEAM_OFF is set.</summary>
        public static bool Init()
        {
            m_bInitialized = ReadSetting("STEAM_OFF") == null;
            return m_bInitialized;
        }

        /// <summary>Delivers the queued callbacks to their registered handlers.</summary>
        public static void RunCallbacks()
        {
            if (!m_bInitialized)
                return;

            CallbackQueue.RunAll();
        }

        internal static bool IsInitialized
        {
            get { return m_bInitialized; }
        }

        /// <summary>An environment variable's value, or null when unset or empty.</summary>
        internal static string ReadSetting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
