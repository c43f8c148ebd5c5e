using UnityEngine;

namespace FearfulSymmetry.UI {
    /// <summary>
    /// The token sprite shown on the map's buttons for a character.
    /// </summary>
    [System.Serializable]
    public struct PairCharacterSpriteCollectible {
        public ECharacters m_eCharacterType;
        public Sprite m_spriteCollectible;
    }
}
