using FearfulSymmetry;
using Platforms;
using Steamworks;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Rewired;

namespace Platforms
{
    /// <summary>
    /// Handles the Steam platform implementation for achievements and services.
    /// Achievements are derived from Steamworks and configured via the 
    /// platform's control panel, where the achievements are already defined.
    /// This class primarily handles the overall platform implementation so all we
    /// need to do is map achievement IDs and return it.
    /// </summary>
    public class AchievementsAndServices_STEAM : GenericAchievementsAndServicesModule
    {
        #region Variables
        /// <summary>
        /// Takes in an EAchievements (defined by the achievement sequential solution)
        /// as a key and returns the steamworks ID string. You could also use an enum to replace 
        /// the returned string, but we instead have our own enum in order to define the sequence of 
        /// achievements in our game.
        /// </summary>
        Dictionary<EAchievments, string> m_dicAchievementsSteamworksID;

        /// <summary>
        /// A helper field to handle the appid so we're always able to send achievements to the right game
        /// space. 
        /// </summary>
        private static CGameID gameID;

        /// <summary>
        /// The callback handles are kept in fields so they stay alive and keep receiving Steam
        /// events for the life of this module.
        /// </summary>
        private Callback<UserAchievementStored_t> m_UserAchievementStored;
        private Callback<UserStatsStored_t> m_UserStatsStored;

        /// <summary>
        /// Guards against several overlapping completion checks when many achievements are set in a
        /// short time.
        /// </summary>
        bool isWaitingForCallback = false;

        #endregion

        /// <summary>
        /// The map is filled before the Steam check so lookups never throw even when Steam is
        /// unavailable; only the callbacks and game ID depend on it.
        /// </summary>
        public AchievementsAndServices_STEAM()
        {

            m_dicAchievementsSteamworksID = new Dictionary<EAchievments, string>();
            // Each key must be added once; a duplicate key makes Add throw and aborts
            // construction. The completion check counts every entry, so adding one changes what
            // unlocks ACH_COMPLETE.
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_20, "41");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_40, "42");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_60, "43");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_A, "25");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_B, "26");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_C, "27");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_D, "28");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_E, "29");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_F, "30");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_G, "31");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_H, "32");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_I, "33");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_BONUS_OMEGA, "34");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_1, "1");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_2, "2");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_3, "3");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_4, "4");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_5, "5");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_6, "6");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_7, "7");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_8, "8");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_9, "9");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_10, "10");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_11A, "11");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_11B, "12");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_12, "13");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_13A, "14");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_13B, "47");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_14, "15");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_15, "16");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_16, "17");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_17, "18");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_18, "19");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_J, "20");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_K, "21");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_X, "22");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_Y, "23");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_LEVEL_Z, "24");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_NULAN_UNLOCKED, "35");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_HAIM_UNLOCKED, "36");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_HERO_ENDING, "37");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_NULAN_ENDING, "38");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_HAIM_ENDING, "39");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_TRUE_ENDING, "40");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_SECRET, "44");
            m_dicAchievementsSteamworksID.Add(EAchievments.ACH_COMPLETE, "45");

            // Without Steam, gameID and the callbacks stay unset; the senders below check
            // SteamManager.Initialized before use.
            if (!SteamManager.Initialized)
            {
                return;
            }

            gameID = new CGameID(SteamUtils.GetAppID());
            m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
            m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        }

        #region Abstract Overrides

        /// <summary>
        /// Occurs when the user has completed all achievements.
        /// </summary>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void SendAchievement_AllAchievements()
        {
            SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_COMPLETE], 100);
        }

        /// <summary>
        /// Occurs when the user has unlocked a character.
        /// </summary>
        /// <param name="eCharacterMask">The given character that has been unlocked. 
        /// Use MaskTest on this parameter to determine which character was unlocked.</param>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void SendAchievement_CharacterUnlocked(ECharacters eCharacterMask)
        {
            // The flags are tested independently, so a mask with both characters unlocks both
            // achievements in one call.
            if ((eCharacterMask & ECharacters.CHAR_NULAN) != 0)
                SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_NULAN_UNLOCKED], 100);

            if ((eCharacterMask & ECharacters.CHAR_HAIM) != 0)
                SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_HAIM_UNLOCKED], 100);
        }

        /// <summary>
        /// Occurs when an amount of collectibles has been obtained.
        /// </summary>
        /// <param name="iTotalCollectibles">The total amount of items obtained by the player.</param>
        public override void SendAchievement_CollectiblesObtained(int iTotalCollectibles)
        {
            // Each tier reports a percentage and unlocks only at 100 or more. For example, 30
            // collectibles gives 150, 75 and 50, so only the 20 tier unlocks.
            SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_20], Mathf.FloorToInt((iTotalCollectibles / 20f) * 100f));
            SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_40], Mathf.FloorToInt((iTotalCollectibles / 40f) * 100f));
            SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_60], Mathf.FloorToInt((iTotalCollectibles / 60f) * 100f));
        }

        /// <summary>
        /// Occurs when a level has been completed.
        /// </summary>
        /// <param name="iCollectibles">An amount of collectibles for the user (e.g. number of diamonds collected)</param>
        /// <param name="bSuccess">Whether the level completion was a success or not (e.g. completed without dying)</param>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void SendAchievement_LevelCompleted(ELevels eLevel, int iCollectibles, bool bSuccess)
        {
            // If not successful, don't log anything
            if (!bSuccess)
            {
                // Failed runs send nothing, so a level achievement needs a successful completion.
                return;
            }

            // Else, handle different levels (switch)
            switch (eLevel)
            {
                case ELevels.LVL_FIRSTSTEPS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_1], 100);
                    break;
                case ELevels.LVL_TRIALOFFIRE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_2], 100);
                    break;
                case ELevels.LVL_DEADHAND:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_3], 100);
                    break;
                case ELevels.LVL_TESTOFCOURAGE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_4], 100);
                    break;
                case ELevels.LVL_CHUCKLES:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_5], 100);
                    break;
                case ELevels.LVL_BURNINGFEET:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_6], 100);
                    break;
                case ELevels.LVL_TIMEONHANDS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_7], 100);
                    break;
                case ELevels.LVL_HELPFULGUARDIANS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_8], 100);
                    break;
                case ELevels.LVL_PATHOFMEMORIES:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_9], 100);
                    break;
                case ELevels.LVL_WELCOMETOTHEFOREST:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_10], 100);
                    break;
                case ELevels.LVL_JAWSOFGRASS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_11A], 100);
                    break;
                case ELevels.LVL_THEAMBUSH:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_11B], 100);
                    break;
                case ELevels.LVL_THEWILLOWPIT:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_12], 100);
                    break;
                case ELevels.LVL_THETRICKYBUSH:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_13A], 100);
                    break;
                case ELevels.LVL_ENDOFTHEFOREST:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_13B], 100);
                    break;
                case ELevels.LVL_THEWRATHFULGUARDIAN:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_14], 100);
                    break;
                case ELevels.LVL_DEADLYTILES:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_15], 100);
                    break;
                case ELevels.LVL_BLUEFIREMAZE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_16], 100);
                    break;
                case ELevels.LVL_THEDEADLIESTTRAP:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_17], 100);
                    break;
                case ELevels.LVL_THELASTGUARDIAN:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_18], 100);
                    break;
                case ELevels.LVL_ALT_THEMISSINGSTEP:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_J], 100);
                    break;
                case ELevels.LVL_ALT_LEFTORRIGHT:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_K], 100);
                    break;
                case ELevels.LVL_ALT_POWERLESS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_X], 100);
                    break;
                case ELevels.LVL_ALT_DODGECONTEST:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_Y], 100);
                    break;
                case ELevels.LVL_ALT_KEEPCALM:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_LEVEL_Z], 100);
                    break;
                case ELevels.LVL_BONUS_BUBBLEHELL:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_A], 100);
                    break;
                case ELevels.LVL_BONUS_MASTERYOFTRAPS:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_B], 100);
                    break;
                case ELevels.LVL_BONUS_STRIPEDFANTASY:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_C], 100);
                    break;
                case ELevels.LVL_BONUS_FORESTONFIRE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_D], 100);
                    break;
                case ELevels.LVL_BONUS_THEUNUSUALDUO:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_E], 100);
                    break;
                case ELevels.LVL_BONUS_STRATEGICPRUNING:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_F], 100);
                    break;
                case ELevels.LVL_BONUS_REGALDASH:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_G], 100);
                    break;
                case ELevels.LVL_BONUS_PERSPECTIVEISSUE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_H], 100);
                    break;
                case ELevels.LVL_BONUS_OBSTACLES:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_I], 100);
                    break;
                case ELevels.LVL_BONUS_ONEFORALL:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_BONUS_OMEGA], 100);
                    break;

                // Individual levels or worldmaps, not represented via achievements
                case ELevels.LVL_NULAN:
                    break;

                default:
                    Debug.LogError("STEAMACHIEVEMENTS: Unhandled level completed achievement for " + eLevel);
                    break;
            }
        }

        /// <summary>
        /// Occurs when a level containing an ending has been completed.
        /// </summary>
        /// <param name="eLevel">The level containing the ending.</param>
        /// <param name="iCollectibles">An amount of collectibles for the user (e.g. number of diamonds collected)</param>
        /// <param name="bSuccess">Whether the ending completion was a success or not (e.g. completed without dying)</param>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void SendAchievement_EndingCompleted(ELevels eLevel, int iCollectibles = 0, bool bSuccess = true)
        {
            // Success and collectible count are ignored here; any completion of a listed ending
            // unlocks its achievement.
            switch (eLevel)
            {
                case ELevels.LVL_ENDING_HERO:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_HERO_ENDING], 100);
                    break;

                case ELevels.LVL_ENDING_NULAN:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_NULAN_ENDING], 100);
                    break;

                case ELevels.LVL_ENDING_HAIM:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_HAIM_ENDING], 100);
                    break;

                case ELevels.LVL_ENDING_ALTERNATIVE:
                    SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_TRUE_ENDING], 100);
                    break;

                default:
                    Debug.LogError("STEAMACHIEVEMENTS: Unhandled ending achievement for " + eLevel);
                    break;
            }
        }

        /// <summary>
        /// Occurs when a secret level has been discovered or unlocked.
        /// </summary>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void SendAchievement_SecretLevelFound()
        {
            SendUpdateAchievement(m_dicAchievementsSteamworksID[EAchievments.ACH_SECRET], 100);
        }

        /// <summary>
        /// An optional method meant to update the player's activity visible to all other concurrent 
        /// users of the game. EPlayerActivity is defined for the game, and the SDK implementation can
        /// define what details to display (it can receive the status and parse a string label or additonal
        /// text to define additional details).
        /// </summary>
        /// <param name="ePLayerActivity">The player's activity.</param>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void UpdatePlayerActivity(EPlayerActivity ePLayerActivity, params string[] parAdditionalText)
        {
        }

        #endregion

        #region Steamworks Helper Methods

        private void OnAchievementStored(UserAchievementStored_t pCallback)
        {
            // Ignores callbacks that carry another app's game ID.
            if (SteamManager.Initialized && (ulong)gameID == pCallback.m_nGameID)
            {
                // A max progress of zero marks a full unlock rather than a progress update.
                if (pCallback.m_nMaxProgress == 0)
                    Debug.Log("STEAMACHIEVEMENTS: Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
                else
                    Debug.Log("STEAMACHIEVEMENTS: Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, ("
                        + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }

        private void OnUserStatsStored(UserStatsStored_t pCallback)
        {
            if (SteamManager.Initialized && (ulong)gameID == pCallback.m_nGameID)
            {
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    Debug.Log("STEAMACHIEVEMENTS: StoreStats - success");
                }
                else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
                {
                    Debug.Log("STEAMACHIEVEMENTS: StoreStats - some failed to validate");
                }
                else
                {
                    Debug.Log("STEAMACHIEVEMENTS: StoreStats - failed, " + pCallback.m_eResult);
                }
            }
        }

        /// <summary>
        /// A method to send the achievements to the Steam SDK
        /// </summary>
        private void SendUpdateAchievement(string achievementId, int i0to100)
        {
            // Values under 100 are dropped, since only full unlocks are set and partial progress
            // is never sent to Steam.
            if (SteamManager.Initialized && i0to100 >= 100)
            {
                SteamUserStats.SetAchievement(achievementId);
                // The coroutine runs on the wrapper singleton because this module is not a
                // MonoBehaviour and cannot host it.
                SingletonComponent<GenericPlatformWrapper>.Instance.StartCoroutine(CoroutineWaitToQueryForAllAchievements());
            }
        }

        /// <summary>
        /// Runs the completion check and the single StoreStats call for a batch of SetAchievement
        /// calls made within the wait.
        /// </summary>
        private IEnumerator CoroutineWaitToQueryForAllAchievements()
        {
            /// Only one request at a time
            if (!isWaitingForCallback)
            {
                // A request arriving during the wait returns at once, but its SetAchievement is
                // still included because the count and StoreStats run after the wait.
                isWaitingForCallback = true;

                // The delay gathers further unlocks that arrive close together before storing.
                yield return new WaitForSeconds(2.0f);

                // loop all achievements and see if all are unlocked
                int AmountOfUnlockedAchievments = 0;
                foreach (KeyValuePair<EAchievments, string> keyvaluepair in m_dicAchievementsSteamworksID)
                {
                    bool Unlocked = false;

                    SteamUserStats.GetAchievement(keyvaluepair.Value, out Unlocked);

                    if (Unlocked)
                    {
                        AmountOfUnlockedAchievments++;
                    }
                }

                // ACH_COMPLETE is itself in the map, so every other entry being unlocked gives a
                // count of Count - 1. Once it is set too the count reaches Count, so it is not
                // sent again.
                if (AmountOfUnlockedAchievments == (m_dicAchievementsSteamworksID.Count - 1)) // 1 buffer for ACH_COMPLETE as it cannot be achieved any other way
                {
                    SendAchievement_AllAchievements();
                }

                // StoreStats persists every SetAchievement made so far, including ACH_COMPLETE
                // when it was just sent.
                SteamUserStats.StoreStats();
                isWaitingForCallback = false;
            }
        }

        #endregion
    }
}
