/*
 * Declares the platform wrapper kinds, the player activity states, and an abstract module through
 * which platform code reports achievements and the player's current activity.
 */
namespace Platforms
{
    public enum EPlatformWrappers
    {
        /// <summary>
        /// Listed first, so a defaulted value of this enum, which is 0, reads as invalid.
        /// </summary>
        PW_INVALID,
        PW_XBOXONE,
        PW_WINSTORE,
    }

    public enum EPlayerActivity
    {
        /// <summary>
        /// Also first, so an unset activity defaults to invalid.
        /// </summary>
        PA_INVALID,
        PA_LOADING,
        PA_IN_MENUS,
        PA_PLAYING_LEVEL,
    }

    public abstract class GenericAchievementsAndServicesModule
    {
        public abstract void SendAchievement_CollectiblesObtained(int iTotalCollectibles);
        public abstract void SendAchievement_LevelCompleted(FearfulSymmetry.ELevels eLevel, int iCollectibles, bool bSuccess);
        public abstract void SendAchievement_EndingCompleted(FearfulSymmetry.ELevels eLevel, int iCollectibles = 0, bool bSuccess = true);
        public abstract void SendAchievement_CharacterUnlocked(FearfulSymmetry.ECharacters eCharacterMask);
        public abstract void SendAchievement_SecretLevelFound();
        public abstract void SendAchievement_AllAchievements();

        /// <summary>
        /// The additional text is a params array, so callers may pass none.
        /// </summary>
        public abstract void UpdatePlayerActivity(EPlayerActivity ePLayerActivity, params string[] parAdditionalText);
    }
}
