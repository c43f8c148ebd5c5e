using UnityEngine;
using UnityEngine.Events;
using Rewired;

/// <summary>
/// Character input controller. It allows the character input component to call the necessary unity event for another script. 
/// The idea is for this controller script to be attached to the same object as the character controller component.
/// </summary>
public class InputCharacterEventForwarder : MonoBehaviour {
	[SerializeField]
	UnityEvent OnInputUpRecived = null;
	[SerializeField]
	UnityEvent OnInputDownRecived = null;
	[SerializeField]
	UnityEvent OnInputRightRecived = null;
	[SerializeField]
	UnityEvent OnInputLeftRecived = null;
	[SerializeField]
	UnityEvent OnInputSpecialRecived = null;

	[SerializeField]
	bool m_bEnableCharMovement = true;
	public bool EnableCharMovement {
		get {
			return m_bEnableCharMovement;
		}
		set {
			m_bEnableCharMovement = value;
		}
	}
	
	void Awake() {
		// let's pass a reference of this script to the level state singleton in order for other scripts to be able to find it
		GameManager.CurrentLevelState.CarachterInputController = this;
	}

	void Update() {
		// Only the first Rewired player drives the characters.
		Player _playerInput = ReInput.players.GetPlayer(0);

		// don't read any input if this bool is false
		if(m_bEnableCharMovement) {
			// GetButton fires on every frame the button is held. The else-if chain lets only one
			// direction through per frame, with priority up, down, right, left, special.
			if(_playerInput.GetButton(InputActions.ButtonActions.C_JUMP_UP)) {
				if(OnInputUpRecived != null) {
					OnInputUpRecived.Invoke();
				}
			} else if(_playerInput.GetButton(InputActions.ButtonActions.C_JUMP_DOWN)) {
				if(OnInputDownRecived != null) {
					OnInputDownRecived.Invoke();
				}
			} else if(_playerInput.GetButton(InputActions.ButtonActions.C_JUMP_RIGHT)) {
				if(OnInputRightRecived != null) {
					OnInputRightRecived.Invoke();
				}
			} else if(_playerInput.GetButton(InputActions.ButtonActions.C_JUMP_LEFT)) {
				if(OnInputLeftRecived != null) {
					OnInputLeftRecived.Invoke();
				}
			} else if(_playerInput.GetButton(InputActions.ButtonActions.C_JUMP_SPECIAL)) {
				if(OnInputSpecialRecived != null) {
					OnInputSpecialRecived.Invoke();
				}
			} 
		}

		// Pause is read even while movement is disabled, so the game can be paused during intros
		// and death animations.
		if(_playerInput.GetButtonDown(InputActions.ButtonActions.A_MENU_PAUSE)) {
			// if the pause menu isnt active and in view
			if(!SingletonComponent<SharedOverlay>.Instance.gameObject.activeSelf) {
				SharedOverlay.ShowPauseMenu();
			}
		}
	}

	/// <summary>
	/// This bypasses the movement flag. The intro coroutine uses it to keep characters moving up
	/// while player input is off.
	/// </summary>
	public void ForceEventInputUp () {
		if(OnInputUpRecived != null) {
			OnInputUpRecived.Invoke();
		}
	}

	public void DisableObjectSubscriptions(Object o = null) {
		TurnOffListenersFromEventForTargetObject(OnInputDownRecived, o);
		TurnOffListenersFromEventForTargetObject(OnInputLeftRecived, o);
		TurnOffListenersFromEventForTargetObject(OnInputRightRecived, o);
		TurnOffListenersFromEventForTargetObject(OnInputUpRecived, o);
		TurnOffListenersFromEventForTargetObject(OnInputSpecialRecived, o);
	}
	public void EnableObjectSubscriptions(Object o = null) {
		TurnOnListenersFromEventForTargetObject(OnInputDownRecived, o);
		TurnOnListenersFromEventForTargetObject(OnInputLeftRecived, o);
		TurnOnListenersFromEventForTargetObject(OnInputRightRecived, o);
		TurnOnListenersFromEventForTargetObject(OnInputUpRecived, o);
		TurnOnListenersFromEventForTargetObject(OnInputSpecialRecived, o);
	}
	static private void TurnOffListenersFromEventForTargetObject (UnityEvent ev, Object o) {
		// A null target matches every persistent listener. Only listeners assigned in the
		// inspector are affected; ones added with AddListener are not.
		for(int i = ev.GetPersistentEventCount()-1; i >=0; --i) {
			if(o == null || (ev.GetPersistentTarget(i) == o)) {
				ev.SetPersistentListenerState(i, UnityEventCallState.Off);
			}
		}
	}
	static private void TurnOnListenersFromEventForTargetObject (UnityEvent ev, Object o) {
		for(int i = ev.GetPersistentEventCount()-1; i >=0; --i) {
			if(o == null || (ev.GetPersistentTarget(i) == o)) {
				// RuntimeOnly turns the listener back on for play mode only.
				ev.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
			}
		}
	}
}
