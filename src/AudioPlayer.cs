/*
 * Thin wrapper over the MasterAudio library: one instance method plays a named sound group without
 * keeping a handle, and two static methods pause or resume all audio.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public void PlaySfx(string strSoundGroupName)
    {
        MasterAudio.PlaySoundAndForget(strSoundGroupName);
    }

    public static void PauseAll()
    {
        MasterAudio.PauseEverything();
    }

    public static void UnpauseAll()
    {
        MasterAudio.UnpauseEverything();
    }
}
