/*
 * An editor-created asset holding game-wide configuration: gameplay scenes, levels unlocked by
 * collectible counts, audio mixer settings, tile size, speed and menu scene names. Scene lookups
 * search the list linearly by level ID or by scene asset name and return the first match or null.
 * Both IsSceneInGameplayGroup overloads just test that lookup against null. The collectible check
 * returns every level whose requirement is met, and the curve maps a 0–1 slider value to decibels
 * for the mixer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace FearfulSymmetry
{
    [CreateAssetMenu(fileName = "FearfulSymmetryGameData", menuName = "CreateGameData", order = 1)]
    public class FearfulSymmetryGameDataScript : ScriptableObject
    {
        [SerializeField]
        List<SceneDataScript> m_solGameplayScenes;

        [SerializeField]
        List<PairLevelIDCollectiblesToUnlock> m_lLevelsCollectibleDependant;

        [Header("Audio data")]
        [Tooltip("Mapping from slider value in x [0,1] to the y dB value for the mixer volume.")]
        [SerializeField]
        AnimationCurve m_mapSliderValueToVolumeDB;
        [SerializeField]
        List<PairVolumeGroupMixerParameter> m_lExposedMixerParameters;
        [SerializeField]
        AudioMixer m_mixerAudio;

        [SerializeField]
        int m_iTileSize = 48;
        [SerializeField]
        float m_iNormalizedSpeed = 30;

        [SerializeField]
        string m_sMainMenuSceneName = "MainMenu";
        [SerializeField]
        string m_sLogosSceneName = "Logos";

        public int TileSize => m_iTileSize;
        public float NormalizedSpeed => m_iNormalizedSpeed;

        public string MainMenuSceneName => m_sMainMenuSceneName;
        public string LogosSceneName => m_sLogosSceneName;

        public AudioMixer GameAudioMixer => m_mixerAudio;
        public List<PairVolumeGroupMixerParameter> ListExposedMixerParameters => m_lExposedMixerParameters;

        public bool IsSceneInGameplayGroup(ELevels eScene)
        {
            // Find returns null when nothing matches, so a level missing from the list gives
            // false. When entries are duplicated, the first one decides.
            return null != (m_solGameplayScenes.Find((sceneData) => { return sceneData.LevelID == eScene; }));
        }

        public bool IsSceneInGameplayGroup(string sSceneAssetName)
        {
            return null != (m_solGameplayScenes.Find((sceneData) => { return sceneData.SceneAssetName == sSceneAssetName; }));
        }

        public SceneDataScript GetSceneData(string sSceneAssetName)
        {
            return m_solGameplayScenes.Find((sceneData) => { return sceneData.SceneAssetName == sSceneAssetName; });
        }

        public SceneDataScript GetSceneData(ELevels eLevelID)
        {
            return m_solGameplayScenes.Find((sceneData) => { return sceneData.LevelID == eLevelID; });
        }

        /// <summary>
        /// Returns every satisfied entry on each call, including levels unlocked earlier. For
        /// example, with requirements of 3 and 10 and 5 possessed, only the first level is
        /// returned.
        /// </summary>
        public ELevels[] CheckForUnlockOfCollectiblesDependantLevels(int iCollectiblePossessed)
        {
            List<ELevels> result = new List<ELevels>();

            foreach (var pair in m_lLevelsCollectibleDependant)
            {
                if (pair.m_iNumberOfCollectiblesRequired <= iCollectiblePossessed)
                {
                    result.Add(pair.m_eLevelID);
                }
            }
            return result.ToArray();
        }

        public float AudioFrom01ToDB(float fValue)
        {
            // The curve is evaluated directly, so inputs outside [0,1] follow the curve's own wrap
            // modes.
            return m_mapSliderValueToVolumeDB.Evaluate(fValue);
        }
    }
}
