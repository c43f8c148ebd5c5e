/*
 * Abstract holder for the player's picture and display name. Only subclasses can set these,
 * through protected setters. Abstract methods initialize, refresh, and report the readiness of
 * that information.
 */
namespace Platforms
{
    using UnityEngine;

    public abstract class GenericUserInfoDisplay
    {
        private Texture2D m_texGamerPicture;
        public Texture2D TexGamerPicture { get { return m_texGamerPicture; } protected set { m_texGamerPicture = value; } }

        private string m_strGamerDisplayName;
        public string GamerDisplayName { get { return m_strGamerDisplayName; } protected set { m_strGamerDisplayName = value; } }

        public abstract void Initialize();
        public abstract void RefreshInfo(bool setInfoDirty = true);
        public abstract bool IsInfoReady();
    }
}
