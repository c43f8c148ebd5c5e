// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): the client's game
// language. Settings: STEAM_LANGUAGE (else "english").
namespace Steamworks
{
    /// <summary>
    /// The running application as the client sees it.
    /// </summary>
    public static class SteamApps
    {
        /// <summary>The language the client runs the game in.</summary>
        public static string GetCurrentGameLanguage()
        {
            string language = SteamAPI.ReadSetting("STEAM_LANGUAGE");
            return language != null ? language : "english";
        }
    }
}
