/*
 * When enabled, asks GameManager.UnlockedLevels whether the alternative level is strictly unlocked
 * for the three characters' combined flags; if so, it links the two referenced buttons for
 * controller navigation and then deactivates its own game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AltPathLock : MonoBehaviour {

	[Header("If lvlJ has been unlocked, disable and reinstate navigation between")]
	[SerializeField]
	private Button m_Lvl14ButtonRef;

	[SerializeField]
	private Button m_LvlJButtonRef;

#region Monobehaviour

	public void OnEnable() {
		// If, in MainMap, lvlJ has been unlocked
		if( GameManager.UnlockedLevels.IsStrictlyUnlocked( FearfulSymmetry.ELevels.LVL_ALT_THEMISSINGSTEP, FearfulSymmetry.ECharacters.CHAR_HERO | FearfulSymmetry.ECharacters.CHAR_NULAN | FearfulSymmetry.ECharacters.CHAR_HAIM ) ) {
			Navigation newNavigation = new Navigation();
            Debug.Log( "MainMap; go = AltPathLock; script AltPathLock.OnEnable => Switching navigation between Lvl14 and LvlJ buttons" );
            
            // Set DOWN nav on lvl 14 button
            newNavigation = m_Lvl14ButtonRef.GetComponent<Selectable>().navigation;
            // Navigation is a struct, so editing it changes only this local copy; it must be
            // written back to the Selectable for the link to take effect.
            newNavigation.selectOnDown = m_LvlJButtonRef.GetComponent<Selectable>();
            m_Lvl14ButtonRef.GetComponent<Selectable>().navigation = newNavigation; 
			
			// Set UP and LEFT nav on lvl J button
			newNavigation = m_LvlJButtonRef.GetComponent<Selectable>().navigation;
			// Both up and left lead back to the level 14 button, so the link works from either
			// direction.
			newNavigation.selectOnUp = m_Lvl14ButtonRef.GetComponent<Selectable>();
            newNavigation.selectOnLeft = m_Lvl14ButtonRef.GetComponent<Selectable>();
            m_LvlJButtonRef.GetComponent<Selectable>().navigation = newNavigation; 

            // Deactivate this go, it's useless now
            gameObject.SetActive( false );
        }
	}

#endregion
}
