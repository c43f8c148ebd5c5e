// Stand-in for the Steamworks.NET platform SDK (not the vendor's code): the app id and the
// images the client holds (avatars), by handle.
namespace Steamworks
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The application's id and the client's images.
    /// </summary>
    public static class SteamUtils
    {
        /// <summary>The stand-in's application id.</summary>
        private const uint k_unAppId = 1;

        /// <summary>An image: its size and RGBA pixels, top row first.</summary>
        private sealed class Image
        {
            public uint m_uWidth;
            public uint m_uHeight;
            public byte[] m_aRGBA;
        }

        /// <summary>Images by handle; handles start at 1 (0 means no image).</summary>
        private static readonly Dictionary<int, Image> m_dicImages = new Dictionary<int, Image>();

        /// <summary>The running application's id.</summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(k_unAppId);
        }

        /// <summary>The image's size; false (and 0x0) for an unknown handle.</summary>
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            Image image;
            if (!m_dicImages.TryGetValue(iImage, out image))
            {
                pnWidth = 0;
                pnHeight = 0;
                return false;
            }

            pnWidth = image.m_uWidth;
            pnHeight = image.m_uHeight;
            return true;
        }

        /// <summary>
        /// Copies the image's RGBA pixels (4 bytes each, top row first) into dest; false for an
        /// unknown handle or a buffer too small.
        /// </summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            Image image;
            if (!m_dicImages.TryGetValue(iImage, out image))
                return false;

            int size = image.m_aRGBA.Length;
            if (pubDest == null || nDestBufferSize < size || pubDest.Length < size)
                return false;

            Array.Copy(image.m_aRGBA, pubDest, size);
            return true;
        }

        /// <summary>Keeps an image and returns its handle.</summary>
        internal static int AddImage(uint width, uint height, byte[] rgba)
        {
            Image image = new Image();
            image.m_uWidth = width;
            image.m_uHeight = height;
            image.m_aRGBA = rgba;

            int handle = m_dicImages.Count + 1;
            m_dicImages.Add(handle, image);
            return handle;
        }
    }
}
