using FearfulSymmetry;
using Rewired;
using Rewired.Integration.UnityUI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A component to handle hiding and showing the mouse cursor. 
/// </summary>
public class HideShowCursor : SingletonComponent<HideShowCursor>
{
    public Action<bool> OnMouseVisibleStateChanged;

    /// <summary>
    /// Starts true so the first frame with a non-mouse controller active takes the hide branch and
    /// hides the cursor.
    /// </summary>
    bool drawCursor = true;

    /// <summary>
    /// Indicates whether the cursor is currently visible.
    /// </summary>
    public bool IsVisible
    {
        get { return UnityEngine.Cursor.visible; }
    }

    public override void Awake()
    {
        /// Set the instance of the HideShowCursor singleton to be this instance.
        base.Awake();
        if (Instance != this)
            return;
    }

    void Update()
    {  
        HandleMouseDisplay();
    }

    /// <summary>
    /// A method to handle the logic for whether the mouse is visible or not based on
    /// which input source was most recently used. 
    /// </summary>
    private void HandleMouseDisplay()
    {
        // Acts only on a change of state, so the event fires and the input module is touched once
        // per switch, not every frame.
        if (!drawCursor && ReInput.controllers.GetLastActiveControllerType() == ControllerType.Mouse)
        {
            UnityEngine.Cursor.visible = true;
            drawCursor = true;
            if (OnMouseVisibleStateChanged != null)
                OnMouseVisibleStateChanged(true);
            // The cast yields null if the current module is not a RewiredStandaloneInputModule, so
            // this assumes that module type is in use.
            if (EventSystem.current.currentInputModule != null)
                (EventSystem.current.currentInputModule as RewiredStandaloneInputModule).allowMouseInput = true;
        }
        else if (drawCursor && ReInput.controllers.GetLastActiveControllerType() != ControllerType.Mouse)
        {
            // Hides the pointer as soon as the last active controller is a keyboard or joystick,
            // not only a pad.
            UnityEngine.Cursor.visible = false;
            drawCursor = false;
            if (OnMouseVisibleStateChanged != null)
                OnMouseVisibleStateChanged(false);

            // Force a mouse exit to reset things.
            UIUtils.ExecutePointerLikeEventData(EventSystem.current.currentSelectedGameObject, ExecuteEvents.pointerExitHandler);
            // Turning off mouse input stops a stationary pointer from re-hovering UI while the
            // player navigates with another device.
            if (EventSystem.current.currentInputModule != null)
                (EventSystem.current.currentInputModule as RewiredStandaloneInputModule).allowMouseInput = false;
        }
    }
}
