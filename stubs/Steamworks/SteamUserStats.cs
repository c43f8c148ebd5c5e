// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): achievements, kept in
// memory for the run; StoreStats queues the stored callbacks.
namespace Steamworks
{
    using System.Collections.Generic;

    /// <summary>
    /// The user's achievements.
    /// </summary>
    public static class SteamUserStats
    {
        /// <summary>Achievements set, by name.</summary>
        private static readonly HashSet<string> m_setAchieved = new HashSet<string>();

        /// <summary>Achievements set since the last StoreStats, in order.</summary>
        private static readonly List<string> m_lSetSinceStore = new List<string>();

        /// <summary>Unlocks the achievement; false when the API is not initialized.</summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.IsInitialized || pchName == null)
                return false;

            m_setAchieved.Add(pchName);
            if (!m_lSetSinceStore.Contains(pchName))
                m_lSetSinceStore.Add(pchName);
            return true;
        }

        /// <summary>Whether the achievement is unlocked; false when the API is not initialized.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            if (!SteamAPI.IsInitialized || pchName == null)
            {
                pbAchieved = false;
                return false;
            }

            pbAchieved = m_setAchieved.Contains(pchName);
            return true;
        }

        /// <summary>
        /// Stores the stats: queues a UserStatsStored_t, then a UserAchievementStored_t for each
        /// achievement set since the last store; false when the API is not initialized.
        /// </summary>
        public static bool StoreStats()
        {
            if (!SteamAPI.IsInitialized)
                return false;

            ulong gameId = (ulong)new CGameID(SteamUtils.GetAppID());

            UserStatsStored_t statsStored = new UserStatsStored_t();
            statsStored.m_nGameID = gameId;
            statsStored.m_eResult = EResult.k_EResultOK;
            CallbackQueue.Post(statsStored);

            foreach (string name in m_lSetSinceStore)
            {
                UserAchievementStored_t achievementStored = new UserAchievementStored_t();
                achievementStored.m_nGameID = gameId;
                achievementStored.m_rgchAchievementName = name;
                achievementStored.m_nCurProgress = 0;
                achievementStored.m_nMaxProgress = 0;
                CallbackQueue.Post(achievementStored);
            }
            m_lSetSinceStore.Clear();
            return true;
        }
    }
}
