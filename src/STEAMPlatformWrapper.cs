using FearfulSymmetry;
using Platforms;
using System;
using UnityEngine;

/// <summary>
/// Steam platform wrapper. The Steam SDK (SteamManager) is initialized here, and several
/// sub-classes implementing different achievements and services modules are instantiated.
/// </summary>
public class STEAMPlatformWrapper : GenericPlatformWrapper
{
    #region Steamworks Variables

    // The manager singleton
    private SteamManager m_refSteaManagerComponent;

    // Dictionary containing the keys for each language, to quickly remap the steamworks language to game level language
    private System.Collections.Generic.Dictionary<string, SystemLanguage> m_dicPair_SteamLanguageID_SystemLanguage;

    #endregion

    public STEAMPlatformWrapper()
    {
        #region Maps
        m_dicPair_SteamLanguageID_SystemLanguage = new System.Collections.Generic.Dictionary<string, SystemLanguage>();
        m_dicPair_SteamLanguageID_SystemLanguage.Add("english", SystemLanguage.English);
        m_dicPair_SteamLanguageID_SystemLanguage.Add("french", SystemLanguage.French);
        m_dicPair_SteamLanguageID_SystemLanguage.Add("italian", SystemLanguage.Italian);
        m_dicPair_SteamLanguageID_SystemLanguage.Add("spanish", SystemLanguage.Spanish);
        m_dicPair_SteamLanguageID_SystemLanguage.Add("german", SystemLanguage.German);
        m_dicPair_SteamLanguageID_SystemLanguage.Add("russian", SystemLanguage.Russian);
        #endregion
    }

    /// <summary>
    /// The virtual method for intializing the platform wrapper. This is the endpoint
    /// for initializing any sub-modules, including the SaveDataState and 
    /// AchievementsAndServices.
    /// </summary>
    /// <remarks>Method is overriden from the base implementation.</remarks>
    public override void Initialize(Action<bool> Callback = null)
    {
        // initialize steam manager
        m_refSteaManagerComponent = this.gameObject.AddComponent<SteamManager>();

        // On failure no save or achievement module is created, and the callback gets false.
        if (!SteamManager.Initialized)
        {
            Debug.LogError("STEAMPLATFORMWRAPPER: Steam manager failed to initialize! Verify the app ID.");
            if (Callback != null)
                Callback(false);
            return;
        }

        // Set all local variables
        m_oSaveDataState = new SavedData_STEAM();
        m_oAchievAndServices = new AchievementsAndServices_STEAM();
        m_oUserDisplayInfos = new UserInfoDisplay_STEAM();
        m_oUserDisplayInfos.Initialize();

        // The caller is told of success only after the save file has loaded, so saved data is
        // ready when the callback runs.
        m_oSaveDataState.LoadFromFile(() =>
        {
            if (Callback != null)
            {
                Callback(true);
            }
        });
    }

    /// <summary>
    /// Gets a reference as to whether this player is currently connected to the platform.
    /// </summary>
    /// <remarks>Method is overriden from the generic.</remarks>
    public override bool IsPlayerConnected()
    {
        return SteamManager.Initialized;
    }

    /// <summary>
    /// Steam language names outside the map fall back to English and log an error.
    /// </summary>
    public override SystemLanguage GetLanguage()
    {
        // Set it to the default language at first
        SystemLanguage returnedLanguage = SystemLanguage.English;

        // Then, check the language we have set on the steam client
        string steamClientLanguage = Steamworks.SteamApps.GetCurrentGameLanguage();
        Debug.Log("STEAMPLATFORMWRAPPER: Steam game client language is setted to " + steamClientLanguage);

        // Check if we have it in our language list.
        if (m_dicPair_SteamLanguageID_SystemLanguage.ContainsKey(steamClientLanguage))
        {
            returnedLanguage = m_dicPair_SteamLanguageID_SystemLanguage[steamClientLanguage];
            Debug.Log("STEAMPLATFORMWRAPPER: Found association with language " + returnedLanguage.ToString());
        }
        else
            Debug.LogError("STEAMPLATFORMWRAPPER: Could not find an association, falling back to " + returnedLanguage.ToString());

        return returnedLanguage;
    }
}
