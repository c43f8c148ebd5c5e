using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections.Generic;

using Rewired;

//
// Components that use this component should ideally get a reference in Start() and not in awake, since it reported lag while loading heavy maps
//
[DisallowMultipleComponent]
[RequireComponent(typeof(Canvas))]
public class SharedOverlay : SingletonComponent<SharedOverlay>
{
#region Properties

    // Canvas render settings
    [SerializeField]
    private Canvas m_canvasComponent;

    [SerializeField]
    [Tooltip("The game object whose tag will be used to access the render camera at run time. If missing the shared overlay will have it's render mode set to screen space overlay, else world space.")]
    private string m_sRenderCameraTag = "<Tag>";

    [SerializeField]
    [Tooltip("The render layer to be applied on the render camera's target display (only if render camera defined).")]
    private string m_sRenderLayer = "<Tag>";


    // Events
    [SerializeField]
    private UnityEvent OnPauseEvent;

    [SerializeField]
    private UnityEvent OnLevelCompletedEvent;

    [SerializeField]
    private UnityEvent OnLevelFailedEvent;

    [SerializeField]
    private UnityEvent OnControllerDisconnectedEvent;

    [SerializeField]
    private UnityEvent OnControllerReconnectedEvent;

    [SerializeField]
    private UnityEvent OnFadeOutBlackEvent;

    [System.Serializable]
    public class MessageEvent : UnityEvent<string> // UnityEvent<string,string> or whatever for multiple params
    {}

    [SerializeField]
    private MessageEvent OnPopUpMessageEvent;

    [SerializeField]
    private MessageEvent OnTopLevelMeassageEvent;

    /// <vvv ToolClean field that must not be removed!!! vvv>
    /// Used by RuntimePrefabManager to store children objects for prefabs in DirectAccess mode
    public GameObject[] m_goaChildren;
    /// <^^^ ToolClean field that must not be removed!!! ^^^>

#endregion


#region Monobehaviour

    public override void Awake() {
        // This was simply moved up from OnEnable(), the scope is a minor fix in time
        base.Awake();

        // Only execute this code block on THE instance of SharedOverlay
        if( SharedOverlay.Instance != this ) {
            // Duplicate instances return here, so they neither hide themselves nor subscribe to
            // disconnect events.
            return;
        }

        // By default it's deactivated
        gameObject.SetActive( value: false );

        // The coroutine runs on GameManager because this object is often inactive, and an inactive
        // object cannot run coroutines. The handler is never removed.
        Rewired.ReInput.ControllerPreDisconnectEvent += ( ControllerStatusChangedEventArgs ctrlStatusChangedArgs ) => {
            GameManager.Instance.StartCoroutine( CoroutineWaitingControllerReconnect_SinglePlayer( ctrlStatusChangedArgs ) );
        };
    }

    public void OnEnable() {
        if( m_canvasComponent && !string.IsNullOrEmpty( m_sRenderCameraTag ) ) {
            // FindGameObjectWithTag returns null when no object has the tag; then there is no camera.
            GameObject _goRenderCamera = GameObject.FindGameObjectWithTag( m_sRenderCameraTag );
            Camera _renderCamera = _goRenderCamera ? _goRenderCamera.GetComponent<Camera>() : null;

            if( !_renderCamera ) {
                Debug.LogError( "SHAREDOVERLAY: Camera " + m_sRenderCameraTag + " not found." );
            }

            m_canvasComponent.worldCamera = _renderCamera;
            m_canvasComponent.sortingLayerName = m_sRenderLayer;
        }
    }

    public void OnLevelWasLoaded( int level )  {
        // Every scene load closes the overlay, which also restores timeScale to 1 and re-enables
        // movement.
        CloseOverlay(); // <-- Almost no gurantee this single call will stop this component leak from previous level, since old gameObjects are deleted over time, so eventually the real shared overlay will show a "ported" screen
    }

#endregion


#region Tools

    public void DisableAllChildren() {
        // Throws if m_goaChildren has not been filled in or holds a null entry.
        foreach( GameObject _goChild in m_goaChildren ) {
            _goChild.SetActive( false );
        }
    }

#endregion

#region Show overlay types

    public static void ShowPauseMenu() {
        SharedOverlay.OpenOverlay();

        // Only the pause menu freezes time; the other overlay types leave timeScale as it is.
        Time.timeScale = 0.0f;

        // Adjust UI for current gameplay mode
        if( SharedOverlay.Instance.OnPauseEvent != null ) {
            SharedOverlay.Instance.OnPauseEvent.Invoke();
        }
    }


    public static void ShowEndLevelMenu( bool bSuccess = true, string strKeyMessage = null ) {
        SharedOverlay.OpenOverlay();

        // Adjust UI for current gameplay mode
        if( bSuccess ) {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget( "UI_LvlCompleted" );

            if( SharedOverlay.Instance.OnLevelCompletedEvent != null ) {
                SharedOverlay.Instance.OnLevelCompletedEvent.Invoke();
            }
        } else {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget( "UI_LvlFailed" );

            if( SharedOverlay.Instance.OnLevelFailedEvent != null ) {
                SharedOverlay.Instance.OnLevelFailedEvent.Invoke();
            }
        }

        if( !string.IsNullOrEmpty( strKeyMessage ) ) {
            SharedOverlay.ShowLevelMenuTopMessage( strKeyMessage );
        }
    }


    public static void ShowControllerDisconnectedMessage( bool bShowMessage, bool bOpenPauseMenu = false ) {
        // Children stay as they are, so the disconnect message stacks over any screen that is
        // already open.
        SharedOverlay.OpenOverlay( bDisableAllChildren: false );

        // The pause menu freezes time, as ShowPauseMenu does
        if( bOpenPauseMenu ) {
            Time.timeScale = 0.0f;
        }

        if( bOpenPauseMenu && SharedOverlay.Instance.OnPauseEvent != null ) {
            SharedOverlay.Instance.OnPauseEvent.Invoke();
        }

        if( bShowMessage && SharedOverlay.Instance.OnControllerDisconnectedEvent != null ) {
            SharedOverlay.Instance.OnControllerDisconnectedEvent.Invoke();
        } else if ( !bShowMessage && SharedOverlay.Instance.OnControllerReconnectedEvent != null ) {
            SharedOverlay.Instance.OnControllerReconnectedEvent.Invoke();
        }
    }

    public static void ShowLevelMenuTopMessage( string strKey ) {
        if( !string.IsNullOrEmpty( strKey ) && SharedOverlay.Instance.OnTopLevelMeassageEvent != null ) {
            SharedOverlay.Instance.OnTopLevelMeassageEvent.Invoke( strKey );
        }
    }

    public static void StartFadeOutToblack( bool bDisableOtherUIElements = true ) {
        SharedOverlay.OpenOverlay( bDisableAllChildren: bDisableOtherUIElements );

        // Adjust UI for current gameplay mode
        if( SharedOverlay.Instance.OnFadeOutBlackEvent != null ) {
            SharedOverlay.Instance.OnFadeOutBlackEvent.Invoke();
        }
    }

    public static void ShowPopUpMessage( string key, bool bDisableOtherUIElements = true, System.Action<bool> callbackConfirmation = null ) {
        SharedOverlay.OpenOverlay( bDisableAllChildren: bDisableOtherUIElements );

        if( SharedOverlay.Instance.OnPopUpMessageEvent != null ) {
            SharedOverlay.Instance.OnPopUpMessageEvent.Invoke( key );
        }

        // Runs on the overlay itself, so it stops if the overlay is deactivated before an answer
        // comes in.
        SharedOverlay.Instance.StartCoroutine( CoroutineWaitingInputOnPopupMsg( callbackConfirmation ) );
    }

    private static System.Collections.IEnumerator CoroutineWaitingInputOnPopupMsg( System.Action<bool> callbackConfirmation ) {
        // Wait 1 frame
        yield return null;

        Rewired.Player _currentPlayer = Rewired.ReInput.players.GetPlayer( 0 );

        // Wait for input (either yes/no)
        if( callbackConfirmation != null ) {
            // With no callback there is no wait at all; otherwise the loop runs until action 9
            // (yes) or 8 (no) is pressed.
            while( !_currentPlayer.GetButtonDown( 9 ) && !_currentPlayer.GetButtonDown( 8 ) ) {
                yield return null;
            }
        }

        // Callback
        if( callbackConfirmation != null ) {
            // Passes true for action 9; it reads the same frame that ended the wait, so no answer
            // gives false.
            callbackConfirmation( _currentPlayer.GetButtonDown( 9 ) );
        }
    }

#endregion


#region Overlay ability to appear

    /// <summary>
    /// Every overlay type goes through here: it mutes the Obst_Sfx bus and stops character
    /// movement. CloseOverlay does not unmute the bus.
    /// </summary>
    public static void OpenOverlay( bool bDisableAllChildren = true ) { // #MODDED Changed to static from GameManager version
        // Activate shared overlay
        SharedOverlay.Instance.gameObject.SetActive( value: true );

        // Mute sfx
        DarkTonic.MasterAudio.MasterAudio.MuteBus( "Obst_Sfx" );

        // Stop char(s) from moving
        if( GameManager.CurrentLevelState != null ) {
            GameManager.CurrentLevelState.CarachterInputController.EnableCharMovement = false;
        }

        // Disable all overlay children
        if( bDisableAllChildren ) {
            SharedOverlay.Instance.DisableAllChildren();
        }
    }


    /// <summary>
    /// Restores timeScale whatever overlay was open, since only the pause menu changes it.
    /// </summary>
    public static void CloseOverlay() { // #MODDED Changed to static from GameManager version
        // Time back in...time
        Time.timeScale = 1.0f;

        // Deactivate
        SharedOverlay.Instance.gameObject.SetActive( false );
        SharedOverlay.Instance.DisableAllChildren();

        // Enable character movement
        if( GameManager.CurrentLevelState /* Still loaded? */ != null ) {
            GameManager.CurrentLevelState.CarachterInputController.EnableCharMovement = true; // Auto implies the player uses an input controller
        }
    }

#endregion


#region Callbacks

    public void Callback_Resume() { // #MODDED Made not static from GameManager version, made uppercase from LowerCase
        Time.timeScale = 1.0f;
        CloseOverlay();
    }

    public void Callback_Retry() { // #MODDED Made not static from GameManager version, made uppercase from LowerCase
        CloseOverlay();
        GameManager.ReloadCurrentLevel(); // GameManager.CurrentTotalTries, currentTotalTries++ is done in this
    }

    public void Callback_Continue() { // #MODDED Made not static from GameManager version, made uppercase from LowerCase
        // Restore scale and continue
        GameManager.CurrentLvlTries = 0;
        CloseOverlay();

        // If it's a gameplay map
        if( GameManager.CurrentLevel == FearfulSymmetry.ELevels.LVL_THELASTGUARDIAN ) {
            // #NOTE This is strictly dependant on player selection
            if( ( GameManager.CurrentCharacterSelection & FearfulSymmetry.ECharacters.CHAR_HERO ) != 0 ) {
                GameManager.LoadLevel( FearfulSymmetry.ELevels.LVL_ENDING_HERO );
            } else if( ( GameManager.CurrentCharacterSelection & FearfulSymmetry.ECharacters.CHAR_HAIM ) != 0 ) {
                GameManager.LoadLevel( FearfulSymmetry.ELevels.LVL_ENDING_HAIM );
            } else if( ( GameManager.CurrentCharacterSelection & FearfulSymmetry.ECharacters.CHAR_NULAN ) != 0 ) {
                GameManager.LoadLevel( FearfulSymmetry.ELevels.LVL_ENDING_NULAN );
            }
            else {
                Debug.LogError( "SHAREDOVERLAY: No endings for the character selection " + GameManager.CurrentCharacterSelection );
            }
        } else if( GameManager.CurrentLevel == FearfulSymmetry.ELevels.LVL_ALT_KEEPCALM ) {
            GameManager.LoadLevel( FearfulSymmetry.ELevels.LVL_ENDING_ALTERNATIVE );
        } else if( GameManager.CurrentLevel.ToString().Contains( "BONUS" ) ) {
            GameManager.LoadBonusMap();
        } else { // Main map
            GameManager.LoadMainMap();
        }
    }


    public void Callback_ToMap() { // #MODDED Made not static from GameManager version, made uppercase from LowerCase
        // Shallow comp.
        CloseOverlay();
        GameManager.CurrentLvlTries = 0;

        // Move to map
        if( GameManager.CurrentLevel.ToString().Contains( "BONUS" ) ) {
            GameManager.LoadBonusMap();
        } else {
            GameManager.LoadMainMap();
        }
    }


    public void Callback_ToMenu() { // #MODDED Made not static from GameManager version, made uppercase from LowerCase
        CloseOverlay();
        GameManager.CurrentLvlTries = 0;
        GameManager.LoadMainMenu(false); // Just call it and load a default splash vid
    }

#endregion


#region CustomCoroutines

    private System.Collections.IEnumerator CoroutineWaitingControllerReconnect_SinglePlayer( Rewired.ControllerStatusChangedEventArgs args ) {
        // In anycase, only consider the first player
        Rewired.Player player = Rewired.ReInput.players.GetPlayer( 0 );

        // If the reference player has such controller declared...
        if( player.controllers.ContainsController( Rewired.ControllerType.Joystick, args.controllerId ) ) {
            // Is the component disabled at the moment ( this avoids bug while fading in/out)
            bool _bCloseOverlayAfterReconnection = ( !GameManager.GameData.IsSceneInGameplayGroup( GameManager.CurrentLevel ) &&
                                                     !SharedOverlay.Instance.gameObject.activeSelf );

            // Show controller disconnected popup
            SharedOverlay.ShowControllerDisconnectedMessage( bShowMessage: true,
                                                             bOpenPauseMenu: ( GameManager.GameData.IsSceneInGameplayGroup( GameManager.CurrentLevel ) &&
                                                                               !SharedOverlay.Instance.gameObject.activeSelf ) );

            // Remove it
            player.controllers.ClearAllControllers();
            yield return null;

            // Listen for keyboard/joystick input///////////////////////////////////////////////////////////
            // Are we using keyboard?
            bool _bInputRecivedFromConnectedController = false;
            Controller _lastActiveController = null;
            while( player.controllers.joystickCount <= 0 && !_bInputRecivedFromConnectedController ) {
                yield return null;
                _lastActiveController = Rewired.ReInput.controllers.GetLastActiveController();

                // If any button is pressed
                if( _lastActiveController.GetLastTimeAnyButtonPressed() == Rewired.ReInput.time.unscaledTime ) {
                    // Re-add the recognized controller
                    player.controllers.AddController( _lastActiveController, removeFromOtherPlayers: true );
                    break;
                }
            }

            // Re-add Mouse and Keyboard ( just in case )
            player.controllers.AddController<Rewired.Keyboard>( 0, removeFromOtherPlayers: true );
            player.controllers.AddController<Rewired.Mouse>( 0, removeFromOtherPlayers: true );
            ///////////////////////////////////////////////////////////////////////////////////////////////

            // Hide controller disconnected popup
            SharedOverlay.ShowControllerDisconnectedMessage( bShowMessage: false, bOpenPauseMenu: false );

            // #NOTE For the first frames after level load this will be null, since gameplay is not started and this check has no use
            // Go back to gameplay, where pause menu appears
            if( _bCloseOverlayAfterReconnection ) {
                SharedOverlay.CloseOverlay();
            }
        }
    }

#endregion
}
