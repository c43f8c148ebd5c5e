using UnityEngine;

namespace FearfulSymmetry.UI {
/// <summary>
/// Shows one of the menu scene's screens at a time. GameManager finds it after the scene loads;
/// the menus' buttons call it from their onClick.
/// </summary>
public class UIMenuNaviagtor : MonoBehaviour {

	// -------------------------------
	// Serialize Fields
	// -------------------------------

	[SerializeField]
	private GameObject m_goTitleScreen;

	[SerializeField]
	private GameObject m_goMainMenu;

	[SerializeField]
	private GameObject m_goMainMap;

	[SerializeField]
	private GameObject m_goBonusMap;

	public void OpenTitleScreen() {
		OpenScreen( m_goTitleScreen );
	}

	public void OpenMainMenu() {
		OpenScreen( m_goMainMenu );
	}

	public void OpenMainMap() {
		OpenScreen( m_goMainMap );
	}

	public void OpenBonusMap() {
		OpenScreen( m_goBonusMap );
	}

	/// <summary>
	/// The others are hidden first, so a screen's OnDisable runs before the new one's OnEnable.
	/// </summary>
	private void OpenScreen( GameObject goScreen ) {
		foreach( GameObject _goOther in new GameObject[] { m_goTitleScreen, m_goMainMenu, m_goMainMap, m_goBonusMap } ) {
			if( _goOther != goScreen ) {
				_goOther.SetActive( false );
			}
		}

		goScreen.SetActive( true );
	}
} // class

} // NS
