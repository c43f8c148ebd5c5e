using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FearfulSymmetry.UI {
/// <summary>
/// A level on a map. The looks are sprites of the Button's spriteState, which
/// ChangeHighlightSpriteToCharHead sets to the selected character's head.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIButtonLevel : MonoBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler {

	// -------------------------------
	// Serialize Fields
	// -------------------------------

	[SerializeField]
	protected ELevels m_eAssociatedLevel;

	[SerializeField]
	protected Button m_buttonReference;

	[SerializeField]
	protected Image m_imageCollectible;

	[SerializeField]
	protected GameObject m_goContainerLevelName;

	[SerializeField]
	protected LocalizedText m_textLevelName;

	/// <summary>
	/// The Image's sprite at Awake: the normal look.
	/// </summary>
	private Sprite m_spriteNormal;

	/// <summary>
	/// The links as set in the scene; RefineNavigation always starts from them.
	/// </summary>
	private Navigation m_navigationOriginal;

	public ELevels AssociatedLevel { get { return m_eAssociatedLevel; } }

	private void Awake() {
		m_spriteNormal = m_buttonReference.GetComponent<Image>().sprite;
		m_navigationOriginal = m_buttonReference.navigation;
	}

	public void OnPointerDown( PointerEventData eventData ) {
		// MenuInputDelayer's submit arrives here too
		if( m_buttonReference.IsInteractable() ) {
			LoadAssociatedLevel();
		}
	}

	public void OnSelect( BaseEventData eventData ) {
		SetHighlightSprite();
	}

	public void OnDeselect( BaseEventData eventData ) {
		SetNormalSprite();
	}

	/// <summary>
	/// Interactable is set before the look, which UIButtonBonusLevel's SetNotUnlockedSprite reads.
	/// </summary>
	public virtual void SetButtonInteractableIfAvailableForCharacter( ECharacters eCharacter ) {
		bool _bUnlocked = EvaluateUnlockedConditions( eCharacter );

		m_buttonReference.interactable = _bUnlocked;

		if( _bUnlocked ) {
			SetNormalSprite();
		} else {
			SetNotUnlockedSprite();
		}
	}

	/// <summary>
	/// True when the level is unlocked for any character of the mask.
	/// </summary>
	protected bool EvaluateUnlockedConditions( ECharacters eCharacter ) {
		return GameManager.UnlockedLevels.IsUnlocked( m_eAssociatedLevel, eCharacter );
	}

	public void SetCollectibleSprite( bool bShow, Sprite spriteCollectible ) {
		m_imageCollectible.sprite = spriteCollectible;
		m_imageCollectible.enabled = bShow;
	}

	public virtual void SetHighlightSprite() {
		// Show level name
		m_textLevelName.SetLocalizedText( GameManager.GameData.GetSceneData( m_eAssociatedLevel ).LevelName );
		m_goContainerLevelName.SetActive( true );

		m_buttonReference.GetComponent<Image>().sprite = m_buttonReference.spriteState.highlightedSprite;
	}

	public virtual void SetNormalSprite() {
		m_goContainerLevelName.SetActive( false );

		m_buttonReference.GetComponent<Image>().sprite = m_spriteNormal;
	}

	public virtual void SetNotUnlockedSprite() {
		m_buttonReference.GetComponent<Image>().sprite = m_buttonReference.spriteState.disabledSprite;
	}

	/// <summary>
	/// Each link of the Awake navigation that leads to a not interactable button is replaced by
	/// the first interactable one reached by following the links in the same direction.
	/// </summary>
	public void RefineNavigation() {
		Navigation _navigation = m_navigationOriginal;

		_navigation.selectOnUp = FindInteractableNeighbour( m_navigationOriginal.selectOnUp, navigation => navigation.selectOnUp );
		_navigation.selectOnDown = FindInteractableNeighbour( m_navigationOriginal.selectOnDown, navigation => navigation.selectOnDown );
		_navigation.selectOnLeft = FindInteractableNeighbour( m_navigationOriginal.selectOnLeft, navigation => navigation.selectOnLeft );
		_navigation.selectOnRight = FindInteractableNeighbour( m_navigationOriginal.selectOnRight, navigation => navigation.selectOnRight );

		m_buttonReference.navigation = _navigation;
	}

	public virtual void LoadAssociatedLevel() {
		GameManager.LoadLevel( m_eAssociatedLevel );
	}

	/// <summary>
	/// Null when the walk ends on a missing link or comes back to a button already passed.
	/// </summary>
	private static Selectable FindInteractableNeighbour( Selectable selNeighbour, System.Func<Navigation, Selectable> funcLinkInDirection ) {
		HashSet<Selectable> _hsVisited = new HashSet<Selectable>();

		while( selNeighbour != null && !selNeighbour.IsInteractable() ) {
			if( !_hsVisited.Add( selNeighbour ) ) {
				return null;
			}
			selNeighbour = funcLinkInDirection( GetOriginalNavigation( selNeighbour ) );
		}

		return selNeighbour;
	}

	/// <summary>
	/// A level button's current navigation may already be refined, so its Awake one is read.
	/// </summary>
	private static Navigation GetOriginalNavigation( Selectable selButton ) {
		UIButtonLevel _btnLevel = selButton.GetComponent<UIButtonLevel>();

		return _btnLevel != null ? _btnLevel.m_navigationOriginal : selButton.navigation;
	}
} // class

} // NS
