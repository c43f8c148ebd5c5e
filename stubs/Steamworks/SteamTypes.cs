// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): ids and result codes.
namespace Steamworks
{
    /// <summary>
    /// A result code of a platform call.
    /// </summary>
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }

    /// <summary>
    /// An application id.
    /// </summary>
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static explicit operator uint(AppId_t appId)
        {
            return appId.m_AppId;
        }
    }

    /// <summary>
    /// A game id; for an application it is the application's id.
    /// </summary>
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID gameID)
        {
            return gameID.m_GameID;
        }
    }

    /// <summary>
    /// A user's id.
    /// </summary>
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong value)
        {
            m_SteamID = value;
        }

        public static explicit operator ulong(CSteamID steamID)
        {
            return steamID.m_SteamID;
        }
    }
}
