using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FearfulSymmetry.UI {
/// <summary>
/// A character on a map. Its selected look is the Button's highlighted sprite, its normal look
/// the Image's sprite at Awake.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIButtonCharacter : MonoBehaviour, IPointerDownHandler, IDeselectHandler {

	// -------------------------------
	// Serialize Fields
	// -------------------------------

	[SerializeField]
	private ECharacters m_eAssociatedCharacter;

	[SerializeField]
	private ButtonsCollectibleSwapper m_buttonsCollectibleSwapper;

	/// <summary>
	/// Fires after the map's buttons are refreshed; the scene wires it to
	/// ChangeHighlightSpriteToCharHead.SetButtonSelectionSpriteToCharHead with the map.
	/// </summary>
	[SerializeField]
	private UnityEvent m_eventOnCharacterSelected;

	private Button m_buttonReference;

	private Sprite m_spriteNormal;

	public ECharacters AssociatedCharacter { get { return m_eAssociatedCharacter; } }

	private void Awake() {
		m_buttonReference = GetComponent<Button>();
		m_spriteNormal = m_buttonReference.GetComponent<Image>().sprite;
	}

	/// <summary>
	/// When the map opens, its buttons show the current selection and the selected character's
	/// button is the selected object, so picking another deselects it; the level buttons are
	/// refreshed by the selected character's button.
	/// </summary>
	private void OnEnable() {
		if( ( GameManager.CurrentCharacterSelection & m_eAssociatedCharacter ) != 0 /* != NONE */ ) {
			SetSelectedSprite();
			UIUtils.SetSelectedElement( gameObject );
			m_buttonsCollectibleSwapper.SetAllButtonsCollectiblesTo( GameManager.CurrentCharacterSelection );
		} else {
			SetNormalSprite();
		}
	}

	public bool IsInteractable() {
		return m_buttonReference.IsInteractable();
	}

	public void OnPointerDown( PointerEventData eventData ) {
		GameManager.CurrentCharacterSelection = m_eAssociatedCharacter;
		GameManager.LastSelectedChar = m_eAssociatedCharacter;

		m_buttonsCollectibleSwapper.SetAllButtonsCollectiblesTo( m_eAssociatedCharacter );

		SetSelectedSprite();

		m_eventOnCharacterSelected.Invoke();
	}

	public void OnDeselect( BaseEventData eventData ) {
		SetNormalSprite();
	}

	private void SetSelectedSprite() {
		m_buttonReference.GetComponent<Image>().sprite = m_buttonReference.spriteState.highlightedSprite;
	}

	private void SetNormalSprite() {
		m_buttonReference.GetComponent<Image>().sprite = m_spriteNormal;
	}
} // class

} // NS
