// Stand-in for the Steamworks.NET SteamManager component (not the vendor's code): starts the
// platform SDK and pumps its callbacks every frame.
using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the SDK in Awake and delivers its callbacks in Update.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static bool m_bInitialized = false;

    /// <summary>Whether SteamAPI.Init succeeded.</summary>
    public static bool Initialized
    {
        get { return m_bInitialized; }
    }

    private void Awake()
    {
        m_bInitialized = SteamAPI.Init();
    }

    private void Update()
    {
        if (m_bInitialized)
            SteamAPI.RunCallbacks();
    }
}
