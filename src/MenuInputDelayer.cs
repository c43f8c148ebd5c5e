/*
 * Each frame, sends a pointer-down event to the selected UI element when the first Rewired player
 * presses button 9, ignoring presses that come within the minimum delay of the last accepted one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

using FearfulSymmetry.UI;

public class MenuInputDelayer : MonoBehaviour {

    private float m_fTimePassedFromLastNavigationInputs;

    [SerializeField]
	private float m_fMinDelayBetweenNavigationInputs = 0.33f;

    public void Awake() {
        // Starting at the full delay lets the first press through once any time has passed.
        m_fTimePassedFromLastNavigationInputs = m_fMinDelayBetweenNavigationInputs;
    }

    public void Update() {
        // Has it been enough time since last inputs from stick/pad?
        m_fTimePassedFromLastNavigationInputs += Time.unscaledDeltaTime;
        // The clamp stops the counter growing without bound; with 0.33 it stops at 1.33.
        m_fTimePassedFromLastNavigationInputs = Mathf.Clamp( m_fTimePassedFromLastNavigationInputs, 0.0f, ( m_fMinDelayBetweenNavigationInputs + 1.0f ) );

        Player player = ReInput.players.GetPlayer( 0 );
        if( m_fTimePassedFromLastNavigationInputs > m_fMinDelayBetweenNavigationInputs &&
            player.GetButtonDown( 9 ) &&
            EventSystem.current.currentSelectedGameObject ) {
            m_fTimePassedFromLastNavigationInputs = 0.0f;

            UIUtils.ExecutePointerLikeEventData<IPointerDownHandler>( EventSystem.current.currentSelectedGameObject, ExecuteEvents.pointerDownHandler );
        }
    }
}
