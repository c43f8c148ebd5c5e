// Stand-in for the Rewired input library (not the vendor's code): the UI input module that
// the event system uses.
namespace Rewired.Integration.UnityUI
{
    using UnityEngine.EventSystems;

    /// <summary>
    /// The event system's input module; mouse input to the UI can be switched off. The UI submit
    /// action going down sends a submit to the selected object.
    /// </summary>
    public class RewiredStandaloneInputModule : BaseInputModule
    {
        /// <summary>The game's UI submit action (yes).</summary>
        private const int kSubmitActionId = 9;

        /// <summary>Whether the mouse drives the UI.</summary>
        public bool allowMouseInput = true;

        private void Update()
        {
            EventSystem eventSystem = GetComponent<EventSystem>();
            if (eventSystem && ReInput.players.GetPlayer(0).GetButtonDown(kSubmitActionId))
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
        }
    }
}
