// Stand-in for the Rewired input library (not the vendor's code): an input device and its
// buttons, with the keyboard, mouse and joystick kinds.
namespace Rewired
{
    using System.Collections.Generic;

    /// <summary>
    /// An input device. In this stand-in a button is named by the action id it is mapped to.
    /// </summary>
    public abstract class Controller
    {
        private readonly ControllerType m_eType;
        private readonly int m_iId;

        /// <summary>Buttons held now.</summary>
        private readonly HashSet<int> m_setHeldButtons = new HashSet<int>();

        /// <summary>Buttons pressed in the current frame.</summary>
        private readonly HashSet<int> m_setDownButtons = new HashSet<int>();

        /// <summary>Unscaled time of the last press; 0 when never pressed.</summary>
        private float m_fLastTimeAnyButtonPressed = 0f;

        internal Controller(ControllerType type, int id)
        {
            m_eType = type;
            m_iId = id;
        }

        /// <summary>The kind of device.</summary>
        public ControllerType type
        {
            get { return m_eType; }
        }

        /// <summary>The device's id among the devices of its kind.</summary>
        public int id
        {
            get { return m_iId; }
        }

        /// <summary>True while some button of this device is held.</summary>
        public bool GetAnyButton()
        {
            return m_setHeldButtons.Count > 0;
        }

        /// <summary>The unscaled time of the frame in which a button was last pressed.</summary>
        public float GetLastTimeAnyButtonPressed()
        {
            return m_fLastTimeAnyButtonPressed;
        }

        internal bool IsHeld(int actionId)
        {
            return m_setHeldButtons.Contains(actionId);
        }

        internal bool IsDown(int actionId)
        {
            return m_setDownButtons.Contains(actionId);
        }

        /// <summary>Holds a button; true when it was not held before (a new press).</summary>
        internal bool Press(int actionId, float unscaledTime)
        {
            if (!m_setHeldButtons.Add(actionId))
                return false;

            m_setDownButtons.Add(actionId);
            m_fLastTimeAnyButtonPressed = unscaledTime;
            return true;
        }

        internal void Release(int actionId)
        {
            m_setHeldButtons.Remove(actionId);
        }

        /// <summary>Ends the frame's presses: GetButtonDown lasts one frame.</summary>
        internal void ClearDown()
        {
            m_setDownButtons.Clear();
        }

        /// <summary>Lets go of every button (the device was unplugged).</summary>
        internal void ReleaseAll()
        {
            m_setHeldButtons.Clear();
            m_setDownButtons.Clear();
        }
    }

    /// <summary>A keyboard.</summary>
    public sealed class Keyboard : Controller
    {
        internal Keyboard(int id) : base(ControllerType.Keyboard, id)
        {
        }
    }

    /// <summary>A mouse.</summary>
    public sealed class Mouse : Controller
    {
        internal Mouse(int id) : base(ControllerType.Mouse, id)
        {
        }
    }

    /// <summary>A game pad or joystick.</summary>
    public sealed class Joystick : Controller
    {
        internal Joystick(int id) : base(ControllerType.Joystick, id)
        {
        }
    }
}
