/*
 * Abstract singleton base for a platform layer. Subclasses initialize the platform, report whether
 * a player is connected, and fill the save data, achievements module and user info fields, which
 * others read through read-only properties. Language and engagement input have defaults that
 * subclasses may override.
 */
namespace Platforms
{
    using Rewired;
    using System;
    using UnityEngine;

    public abstract class GenericPlatformWrapper : SingletonComponent<GenericPlatformWrapper>
    {
        public abstract void Initialize(Action<bool> Callback = null);

        public abstract bool IsPlayerConnected();

        protected SaveSystem.SaveData m_oSaveDataState;
        public SaveSystem.SaveData SaveDataState => m_oSaveDataState;

        protected GenericAchievementsAndServicesModule m_oAchievAndServices;
        public GenericAchievementsAndServicesModule AchievementsAndServicesModule => m_oAchievAndServices;

        protected GenericUserInfoDisplay m_oUserDisplayInfos;
        public GenericUserInfoDisplay UserDisplayInfos => m_oUserDisplayInfos;

        public bool IsSavedDataLoaded()
        {
            // False until save data exists and reports that it has fully loaded.
            return m_oSaveDataState != null && m_oSaveDataState.IsFullyLoaded;
        }

        public virtual SystemLanguage GetLanguage()
        {
            // Defaults to the operating system language reported by Unity.
            return Application.systemLanguage;
        }

        public virtual void SetEngagementControllerTo(Rewired.Controller controller)
        {
            // do nothing, this has to be implemented on platform that needs it properly.
        }

        public virtual bool GetEngagementInput()
        {
            // Returns true as soon as any controller of the first Rewired player has a button
            // held, and false when none do.
            foreach(Rewired.Controller c in ReInput.players.GetPlayer(0).controllers.Controllers)
            {
                if (c.GetAnyButton())
                    return true;
            }
            return false;
        }
    }
}
