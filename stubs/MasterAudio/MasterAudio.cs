// Stand-in for the MasterAudio audio player (not the vendor's code): each call prints one line.
namespace DarkTonic.MasterAudio
{
    using UnityEngine;

    /// <summary>
    /// The audio player; prints what it is told to play, mute, pause or resume.
    /// </summary>
    public static class MasterAudio
    {
        /// <summary>Plays the sound group once.</summary>
        public static void PlaySoundAndForget(string sType)
        {
            Debug.Log("MASTERAUDIO: play " + sType);
        }

        /// <summary>Mutes the bus.</summary>
        public static void MuteBus(string sBusName)
        {
            Debug.Log("MASTERAUDIO: mute bus " + sBusName);
        }

        /// <summary>Pauses every sound.</summary>
        public static void PauseEverything()
        {
            Debug.Log("MASTERAUDIO: pause everything");
        }

        /// <summary>Resumes every paused sound.</summary>
        public static void UnpauseEverything()
        {
            Debug.Log("MASTERAUDIO: unpause everything");
        }
    }
}
