// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): the signed-in user.
namespace Steamworks
{
    /// <summary>
    /// The signed-in user.
    /// </summary>
    public static class SteamUser
    {
        /// <summary>The stand-in's user id.</summary>
        private const ulong k_ulSteamId = 1;

        /// <summary>The signed-in user's id.</summary>
        public static CSteamID GetSteamID()
        {
            return new CSteamID(k_ulSteamId);
        }
    }
}
