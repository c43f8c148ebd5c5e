using Steamworks;
using UnityEngine;

namespace Platforms
{
    /// <summary>
    /// The signed-in Steam user's persona name and large avatar, read through Steamworks.
    /// </summary>
    public class UserInfoDisplay_STEAM : GenericUserInfoDisplay
    {
        #region Variables

        /// <summary>
        /// Set once the persona name has been read.
        /// </summary>
        private bool m_bDisplayNameReady = false;

        /// <summary>
        /// Set once the avatar has been read into a texture.
        /// </summary>
        private bool m_bGamerPictureReady = false;

        #endregion

        #region Abstract Overrides

        /// <summary>
        /// Reads the name and the picture.
        /// </summary>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void Initialize()
        {
            RefreshInfo(true);
        }

        /// <summary>
        /// Reads the name and the picture again. When setInfoDirty is true the info counts as not
        /// ready until each part is read again; otherwise a part that cannot be read keeps its
        /// last value.
        /// </summary>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override void RefreshInfo(bool setInfoDirty = true)
        {
            if (setInfoDirty)
            {
                m_bDisplayNameReady = false;
                m_bGamerPictureReady = false;
            }

            if (!SteamManager.Initialized)
            {
                Debug.LogWarning("STEAMUSERINFO: Steam is not initialized, the user info cannot be read.");
                return;
            }

            ReadDisplayName();
            ReadGamerPicture();
        }

        /// <summary>
        /// True once both the name and the picture have been read.
        /// </summary>
        /// <remarks>Method is overriden from the abstract class.</remarks>
        public override bool IsInfoReady()
        {
            return m_bDisplayNameReady && m_bGamerPictureReady;
        }

        #endregion

        #region Steamworks Helper Methods

        private void ReadDisplayName()
        {
            GamerDisplayName = SteamFriends.GetPersonaName();
            m_bDisplayNameReady = true;
        }

        /// <summary>
        /// Copies the user's large avatar into a new texture. A handle of 0 means no avatar, and
        /// -1 means it is still loading.
        /// </summary>
        private void ReadGamerPicture()
        {
            int iImage = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
            if (iImage <= 0)
            {
                Debug.LogWarning("STEAMUSERINFO: The user's avatar is not available (" + iImage + ").");
                return;
            }

            uint width;
            uint height;
            if (!SteamUtils.GetImageSize(iImage, out width, out height) || width == 0 || height == 0)
            {
                Debug.LogWarning("STEAMUSERINFO: Could not read the size of the user's avatar.");
                return;
            }

            int iRowSize = (int)width * 4;
            byte[] baRGBA = new byte[iRowSize * (int)height];
            if (!SteamUtils.GetImageRGBA(iImage, baRGBA, baRGBA.Length))
            {
                Debug.LogWarning("STEAMUSERINFO: Could not read the pixels of the user's avatar.");
                return;
            }

            // Steam gives the top row first, while the texture's raw data starts at the bottom
            // row, so the rows are flipped to keep the picture upright.
            byte[] baFlipped = new byte[baRGBA.Length];
            for (int iRow = 0; iRow < (int)height; iRow++)
            {
                System.Array.Copy(baRGBA, iRow * iRowSize, baFlipped, ((int)height - 1 - iRow) * iRowSize, iRowSize);
            }

            Texture2D texture = new Texture2D((int)width, (int)height);
            texture.LoadRawTextureData(baFlipped);
            texture.Apply();

            TexGamerPicture = texture;
            m_bGamerPictureReady = true;
        }

        #endregion
    }
}
