// Stand-in for the Rewired input library (not the vendor's code): the UI input module that
// the event system uses.
namespace Rewired.Integration.UnityUI
{
    using UnityEngine.EventSystems;

    /// <summary>
    /// The event system's input module; mouse input to the UI can be switched off.
    /// </summary>
    public class RewiredStandaloneInputModule : BaseInputModule
    {
        /// <summary>Whether the mouse drives the UI.</summary>
        public bool allowMouseInput = true;
    }
}
