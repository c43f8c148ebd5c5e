using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Rewired;

using FearfulSymmetry.UI;

namespace FearfulSymmetry.UI {
public class CharacterSwapInput : MonoBehaviour {

    [SerializeField]
    private UIButtonCharacter[] m_refaCharactersButtons;

    // Update is called once per frame
    private void Update() {
        // Actions 13 and 14 step forward and back through the characters; only player 0 is read.
        Player _Player = ReInput.players.GetPlayer( 0 );
        if( _Player.GetButtonDown( 13 ) || _Player.GetButtonDown( 14 ) ) {
            if( m_refaCharactersButtons != null && m_refaCharactersButtons.Length > 0 ) {
                // Evaluate increment
                int _iOffset = _Player.GetButtonDown( 13 ) ? +1 : -1; // We iterate using the list of available (not all) buttons, so offset is...well, it's a list, so someone got to be first

                // Get the list of available buttons
                List<UIButtonCharacter> _lAvailableButtons = new List<UIButtonCharacter>();
                foreach( UIButtonCharacter _btnChar in m_refaCharactersButtons ) {
                    // Only interactable buttons whose own object is active count, so hidden or
                    // locked characters are skipped while cycling.
                    if( _btnChar.IsInteractable() && _btnChar.gameObject.activeSelf ) {
                        _lAvailableButtons.Add( _btnChar );
                    }
                }
                // > Find current character index
                int _iCurrentButtonIndex = _lAvailableButtons.FindIndex( button => ( ( GameManager.CurrentCharacterSelection & button.AssociatedCharacter ) != 0 /* != NONE */ ) );

                if( _iCurrentButtonIndex >= 0 ) {
                    // > Change index if not only _1 char is playable
                    int _iNewSelectedButtonIndex = ( _lAvailableButtons.Count + _iCurrentButtonIndex + _iOffset ) % _lAvailableButtons.Count;

                    // > If the buttons are selected after multiple incidences...stop
                    while( _iNewSelectedButtonIndex != _iCurrentButtonIndex ) { // If NO, then we run in circle endlessly like a dumbass
                        // Is the new selecton button associated to a different character TYPE than current character?
                        if( _lAvailableButtons[ _iNewSelectedButtonIndex ].AssociatedCharacter != _lAvailableButtons[ _iCurrentButtonIndex ].AssociatedCharacter ) {
                            // New selection taken, ok bye
                            GameObject _NewCharacterButton = _lAvailableButtons[ _iNewSelectedButtonIndex ].gameObject;

                            // Execute evnt on maps' btns (pointer down) and intro's btns (pointer down)
                            UIUtils.ExecutePointerLikeEventData<IPointerDownHandler>( _NewCharacterButton, ExecuteEvents.pointerDownHandler );

                            // Execute evnt on map's btns (deselection) and intro's btns (normal)
                            UIUtils.ExecutePointerLikeEventData<IDeselectHandler>( _lAvailableButtons[ _iCurrentButtonIndex ].gameObject, ExecuteEvents.deselectHandler );
                            break; // Out of here
                        }
                        _iNewSelectedButtonIndex = ( _lAvailableButtons.Count + _iNewSelectedButtonIndex + _iOffset ) % _lAvailableButtons.Count;
                    }

                    // If new evt not taken because the next/previous btns are from the same character (e.g. costs 2 tokens)... change selected char with Rewired event
                    // ... do nothing
                } else {
                    // > If the character is wrongfully set
                    Debug.LogError( "CHARACHTERSWAPINPUT: Unable to find a button for the current character selection " + GameManager.CurrentCharacterSelection );
                }
            }
        }
    }
}

} // NS
