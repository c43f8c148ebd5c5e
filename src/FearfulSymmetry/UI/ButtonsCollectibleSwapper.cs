using UnityEngine;
using System.Collections.Generic;

namespace FearfulSymmetry.UI {
public class ButtonsCollectibleSwapper : MonoBehaviour {
        
	// -------------------------------
	// Serialize Fields
	// -------------------------------

        [SerializeField]
        private List<PairCharacterSpriteCollectible> m_lCharactersSpriteCollectibles;

		[SerializeField]
        private UIButtonLevel[] m_aButtonsLevel; 

        /// <summary>
        /// Both loops depend on this Find result; if no pair matches the character, the default is
        /// used and the sprite passed is taken from it.
        /// </summary>
        public void SetAllButtonsCollectiblesTo( ECharacters eCharacterCollectible ) {
			PairCharacterSpriteCollectible _CharSpriteCollectible = m_lCharactersSpriteCollectibles.Find( pair => pair.m_eCharacterType == eCharacterCollectible );

			// For all btns
			foreach( UIButtonLevel _Btn in m_aButtonsLevel )
			{
				// Setup interactable boolean
				_Btn.SetButtonInteractableIfAvailableForCharacter( eCharacterCollectible );

				// Setup different images but only if the player has never touched collectibles in this level
				if( GameManager.Collectibles.ContainsCollectible( _Btn.AssociatedLevel, eCharacterCollectible ) ||
					!GameManager.GameData.GetSceneData( _Btn.AssociatedLevel ).ContainsCollectibleFor( eCharacterCollectible ) ) {
					// Hide unlocked sprite
					_Btn.SetCollectibleSprite( false, _CharSpriteCollectible.m_spriteCollectible );
				} else {
					// Show token in btn image
					_Btn.SetCollectibleSprite( true, _CharSpriteCollectible.m_spriteCollectible );
				}
			}

            // This is needed in case the BTN below was deselected. We need to refine navigation again
            foreach( UIButtonLevel _Btn in m_aButtonsLevel ) {
                if( _Btn.isActiveAndEnabled ) {
                    _Btn.RefineNavigation();
                }
            }
        }
    }
}
