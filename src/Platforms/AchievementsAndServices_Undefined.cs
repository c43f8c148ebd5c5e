/*
 * Serves as the achievements and services module when no platform is chosen: the constructor and
 * every override have empty bodies, so calls from game code are accepted and do nothing.
 */
using FearfulSymmetry;
using Platforms;
using UnityEngine;

namespace Platforms
{
    public class AchievementsAndServices_Undefined : GenericAchievementsAndServicesModule
    {

        public AchievementsAndServices_Undefined()
        {}

        #region Overridable Methods

        /// <summary>
        /// None of these calls reach a platform SDK, report progress or raise an error, whatever
        /// level, character mask or count is passed.
        /// </summary>
        public override void SendAchievement_AllAchievements()
        {}

        public override void SendAchievement_CharacterUnlocked(ECharacters eCharacterMask)
        { }

        public override void SendAchievement_CollectiblesObtained(int iTotalCollectibles)
        { }

        public override void SendAchievement_EndingCompleted(ELevels eLevel, int iCollectibles = 0, bool bSuccess = true)
        { }

        public override void SendAchievement_LevelCompleted(ELevels eLevel, int iCollectibles, bool bSuccess)
        { }

        public override void SendAchievement_SecretLevelFound()
        { }

        public override void UpdatePlayerActivity(EPlayerActivity ePLayerActivity, params string[] parAdditionalText)
        { }

        #endregion

    }
}
