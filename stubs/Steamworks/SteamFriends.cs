// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): the user's persona
// name and avatar. Settings: STEAM_PERSONA_NAME (else "Player"); the avatar is a blank
// placeholder image.
namespace Steamworks
{
    using System.Collections.Generic;

    /// <summary>
    /// Users' public profiles.
    /// </summary>
    public static class SteamFriends
    {
        /// <summary>Size of a large avatar, in pixels.</summary>
        private const uint k_uLargeAvatarSize = 64;

        /// <summary>Large avatar image handles by user id, made on first request.</summary>
        private static readonly Dictionary<ulong, int> m_dicLargeAvatars = new Dictionary<ulong, int>();

        /// <summary>The signed-in user's display name.</summary>
        public static string GetPersonaName()
        {
            string name = SteamAPI.ReadSetting("STEAM_PERSONA_NAME");
            return name != null ? name : "Player";
        }

        /// <summary>The handle of the user's large avatar (see SteamUtils.GetImageSize/GetImageRGBA).</summary>
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
        {
            int handle;
            if (!m_dicLargeAvatars.TryGetValue(steamIDFriend.m_SteamID, out handle))
            {
                // Every user has the blank placeholder: white, opaque pixels.
                byte[] rgba = new byte[k_uLargeAvatarSize * k_uLargeAvatarSize * 4];
                for (int i = 0; i < rgba.Length; i++)
                    rgba[i] = 255;

                handle = SteamUtils.AddImage(k_uLargeAvatarSize, k_uLargeAvatarSize, rgba);
                m_dicLargeAvatars.Add(steamIDFriend.m_SteamID, handle);
            }
            return handle;
        }
    }
}
