/*
 * An editor-created asset describing one level: its ID, display and scene asset names, the x
 * position dividing left and right halves, following scenes, whether characters play an intro, and
 * which characters are selectable or have collectibles. The character arrays are folded into masks
 * by OR-ing each entry onto CHAR_NONE. The collectible query tests the requested character against
 * that mask.
 */
using UnityEngine;

namespace FearfulSymmetry
{
    [CreateAssetMenu(fileName = "SceneData", menuName = "CreateSceneData", order = 2)]
    public class SceneDataScript : ScriptableObject
    {
        [SerializeField]
        ELevels m_eLevelID;
        [SerializeField]
        string m_sDisplayLevelName = "<Unnamed Level>";
        [SerializeField]
        string m_sAssetSceneName = "<Unnamed Asset Scene>";
        [Tooltip("The x position in the scene that marks the separation between the right and left side of the map.")]
        [SerializeField]
        int m_iSceneHorizontalSeparartorPosition;
        [SerializeField]
        SceneDataScript[] m_soNextScene;
        [SerializeField]
        bool m_bCharactersHaveIntro = true;
        [SerializeField]
        ECharacters[] m_eSelectableCharachters = new ECharacters[] { ECharacters.CHAR_HERO, ECharacters.CHAR_NULAN, ECharacters.CHAR_HAIM };
        [SerializeField]
        ECharacters[] m_eCharachtersCollectibles = new ECharacters[] { ECharacters.CHAR_HERO, ECharacters.CHAR_NULAN, ECharacters.CHAR_HAIM };

        public string LevelName => m_sDisplayLevelName;
        public string SceneAssetName => m_sAssetSceneName;
        public int LevelHorizontalSeparator => m_iSceneHorizontalSeparartorPosition;
        public ELevels LevelID => m_eLevelID;
        public SceneDataScript[] NextScene => m_soNextScene;
        public bool CharactersHaveIntro => m_bCharactersHaveIntro;
        public ECharacters[] SelectableCharachters => m_eSelectableCharachters;

        public ECharacters SelectableCharachtersMask()
        {
            return GenerateMaskFromArrayEnum(m_eSelectableCharachters);
        }

        public ECharacters CharachtersCollectiblesMask()
        {
            return GenerateMaskFromArrayEnum(m_eCharachtersCollectibles);
        }

        public bool ContainsCollectibleFor(ECharacters eCharacter)
        {
            // This is true when the query shares any set bit with the mask, so a combined value
            // passes if any one of its bits is present.
            return (CharachtersCollectiblesMask() & eCharacter) != 0;
        }

        /// <summary>
        /// Unlike the mask queries, this compares whole values, so a combined value matches only if
        /// it appears in the array exactly as given.
        /// </summary>
        public bool IsCharachterValid(ECharacters eChar)
        {
            foreach (var item in m_eSelectableCharachters)
            {
                if (item == eChar)
                    return true;
            }
            return false;
        }

        private ECharacters GenerateMaskFromArrayEnum(ECharacters[] array)
        {
            // An empty array yields CHAR_NONE, and duplicate entries change nothing because OR-ing
            // the same value twice has no further effect.
            ECharacters result = ECharacters.CHAR_NONE;
            foreach (var item in array)
            {
                result |= item;
            }
            return result;
        }
    }
}
