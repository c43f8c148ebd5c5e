using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace FearfulSymmetry.UI {
[RequireComponent(typeof(Button))]
public class UIButtonBonusLevel : UIButtonLevel {
	
	// -------------------------------
	// SerializeField
	// -------------------------------

    [SerializeField]
    private string[] m_straConditionsTextIds;

        /// <summary>
        /// Separate from interactable: bonus buttons can always be selected, but the level loads
        /// only when this flag is true.
        /// </summary>
        private bool m_bIsBonusLevelTrulyUnlocked;
    
	// -------------------------------
	// HideInInspector
	// -------------------------------
		[HideInInspector]
		[SerializeField]
        private string m_strConditionsSeparator = "\n";
       
    /// <summary>
    /// Slot 0 holds the level name and the condition keys follow, all joined with the separator.
    /// </summary>
    public void SetLevelNameAndConditionsLabel( bool bActive, string strNameId = null ) {
        // Activate Name container
        m_goContainerLevelName.SetActive( bActive );

        // Activate Name and conditions Label
        string[] _aTemp = new string[ m_straConditionsTextIds.Length + 1 ];

        _aTemp[ 0 ] = strNameId;
        m_straConditionsTextIds.CopyTo( _aTemp, 1 );

        m_textLevelName.SetLocalizedTextFromMultipleKeys( m_strConditionsSeparator, _aTemp );
    }

    override public void SetNotUnlockedSprite() {
        // If the btn is inactive...
        if( !m_buttonReference.interactable ) {
                m_imageCollectible.enabled = true;
        }

        // Call base and keep the rest as is
        base.SetNotUnlockedSprite();
    }

    override public void SetHighlightSprite() {
        // If button is interactable and useless (because level is not completed/unlocked)
        if( m_buttonReference.interactable && !m_bIsBonusLevelTrulyUnlocked ) {
            // Show level name and how to unlock it
            SetLevelNameAndConditionsLabel( true, GameManager.GameData.GetSceneData( m_eAssociatedLevel ).LevelName );

            UIUtils.SetSelectedElement( gameObject ); // #MODDED

            // Return, this should be a little more strict
            return;
        }

        // Keep the rest as is
        base.SetHighlightSprite();
    } // SetHighlightSprite()

    override public void SetNormalSprite() {
        // If the btn is inactive...
        if( !m_buttonReference.interactable ) {
            // Hide name container, cause there's no need to show it here and the object was accidentally selected
            m_goContainerLevelName.gameObject.SetActive( false );
        }
        
        // Keep the rest as is
        base.SetNormalSprite();
    }
	
	override public void SetButtonInteractableIfAvailableForCharacter( ECharacters eCharacter ) {
        m_bIsBonusLevelTrulyUnlocked = EvaluateUnlockedConditions( eCharacter );

        // Always show them
        m_buttonReference.interactable = true;
        // The collectible image here marks a still-locked bonus level rather than a token.
        m_imageCollectible.gameObject.SetActive( !m_bIsBonusLevelTrulyUnlocked ); // Show it when character is SELECTED

        // Map __refreshing of navigability is done in ButtonsCollectibleSwapper::SetAllButtonsCollectibleTo(), it can't be avoided, since some btns are deselected
	} // UIButtonBonusLevel::SetButtonInteractableIfAvailableForCharacter()

    override public void LoadAssociatedLevel() {
        // If the player has conditions to access the level
        if( m_bIsBonusLevelTrulyUnlocked ) {
            base.LoadAssociatedLevel();
        }
    }
} // class

} // NS
