// Stand-in for the Rewired input library (not the vendor's code): the entry point to the
// players, the devices and the input time, plus the stand-in-only calls that press buttons and
// plug or unplug the joystick.
namespace Rewired
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The input system. There is one player (id 0) and one device of each kind (id 0); the
    /// player starts with all three, and the keyboard is the last active device.
    /// </summary>
    public static class ReInput
    {
        /// <summary>A SetButton call waiting for the next frame.</summary>
        private struct PendingButton
        {
            public int m_iActionId;
            public bool m_bHeld;
            public ControllerType m_eFrom;
        }

        private static readonly Keyboard m_oKeyboard;
        private static readonly Mouse m_oMouse;
        private static readonly Joystick m_oJoystick;
        private static bool m_bJoystickPlugged;
        private static Controller m_oLastActiveController;

        private static readonly List<Player> m_lPlayers = new List<Player>();
        private static readonly List<PendingButton> m_lPendingButtons = new List<PendingButton>();

        private static readonly PlayerHelper m_oPlayers = new PlayerHelper();
        private static readonly ControllerHelper m_oControllers = new ControllerHelper();
        private static readonly TimeHelper m_oTime = new TimeHelper();

        static ReInput()
        {
            m_oKeyboard = new Keyboard(0);
            m_oMouse = new Mouse(0);
            m_oJoystick = new Joystick(0);
            m_bJoystickPlugged = true;
            m_oLastActiveController = m_oKeyboard;

            Player player = new Player(0);
            player.controllers.AddController(m_oKeyboard, false);
            player.controllers.AddController(m_oMouse, false);
            player.controllers.AddController(m_oJoystick, false);
            m_lPlayers.Add(player);
        }

        /// <summary>Raised before a device is disconnected, while it is still assigned.</summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

        /// <summary>The players.</summary>
        public static PlayerHelper players
        {
            get { return m_oPlayers; }
        }

        /// <summary>The connected devices.</summary>
        public static ControllerHelper controllers
        {
            get { return m_oControllers; }
        }

        /// <summary>The input time.</summary>
        public static TimeHelper time
        {
            get { return m_oTime; }
        }

        #region Stand-in only

        /// <summary>
        /// Holds or releases the action's button on the device of that kind, from the start of
        /// the next frame. A new press makes the device the last active one.
        /// </summary>
        public static void SetButton(int actionId, bool held, ControllerType from = ControllerType.Keyboard)
        {
            PendingButton pending = new PendingButton();
            pending.m_iActionId = actionId;
            pending.m_bHeld = held;
            pending.m_eFrom = from;
            m_lPendingButtons.Add(pending);
        }

        /// <summary>Makes the connected device of that kind the last active one, at once.</summary>
        public static void SetLastActive(ControllerType type)
        {
            Controller controller = GetConnectedController(type);
            if (controller == null)
            {
                UnityEngine.Debug.LogWarning("REWIRED: no connected " + type + " to make active");
                return;
            }
            m_oLastActiveController = controller;
        }

        /// <summary>Connects joystick 0 and assigns it to player 0.</summary>
        public static void PlugJoystick()
        {
            if (m_bJoystickPlugged)
                return;

            m_bJoystickPlugged = true;
            m_lPlayers[0].controllers.AddController(m_oJoystick, true);
        }

        /// <summary>
        /// Disconnects joystick 0: raises ControllerPreDisconnectEvent, then lets go of its
        /// buttons and removes it from the players.
        /// </summary>
        public static void UnplugJoystick()
        {
            if (!m_bJoystickPlugged)
                return;

            if (ControllerPreDisconnectEvent != null)
                ControllerPreDisconnectEvent(new ControllerStatusChangedEventArgs(m_oJoystick.id, m_oJoystick.type));

            m_bJoystickPlugged = false;
            m_oJoystick.ReleaseAll();
            RemoveFromPlayers(m_oJoystick, null);

            // A disconnected device cannot stay the active one.
            if (m_oLastActiveController == m_oJoystick)
                m_oLastActiveController = m_oKeyboard;
        }

        /// <summary>
        /// Called by the engine's player loop at the start of every frame, after its time has
        /// advanced: ends last frame's presses and applies the queued SetButton calls.
        /// </summary>
        internal static void OnFrameStart()
        {
            foreach (Controller controller in AllControllers())
                controller.ClearDown();

            float now = UnityEngine.Time.unscaledTime;
            foreach (PendingButton pending in m_lPendingButtons)
            {
                Controller controller = GetConnectedController(pending.m_eFrom);
                if (controller == null)
                {
                    UnityEngine.Debug.LogWarning("REWIRED: no connected " + pending.m_eFrom + " for action " + pending.m_iActionId);
                    continue;
                }

                if (pending.m_bHeld)
                {
                    if (controller.Press(pending.m_iActionId, now))
                        m_oLastActiveController = controller;
                }
                else
                {
                    controller.Release(pending.m_iActionId);
                }
            }
            m_lPendingButtons.Clear();
        }

        #endregion

        #region Helpers

        private static IEnumerable<Controller> AllControllers()
        {
            yield return m_oKeyboard;
            yield return m_oMouse;
            yield return m_oJoystick;
        }

        internal static IEnumerable<Controller> ConnectedControllers()
        {
            foreach (Controller controller in AllControllers())
            {
                if (IsConnected(controller))
                    yield return controller;
            }
        }

        internal static bool IsConnected(Controller controller)
        {
            return controller != m_oJoystick || m_bJoystickPlugged;
        }

        /// <summary>The connected device of that kind, or null.</summary>
        private static Controller GetConnectedController(ControllerType type)
        {
            foreach (Controller controller in ConnectedControllers())
            {
                if (controller.type == type)
                    return controller;
            }
            return null;
        }

        /// <summary>Unassigns the device from every player but the one kept (may be null).</summary>
        internal static void RemoveFromPlayers(Controller controller, Player keep)
        {
            foreach (Player player in m_lPlayers)
            {
                if (player != keep)
                    player.controllers.RemoveController(controller);
            }
        }

        #endregion

        /// <summary>
        /// The players.
        /// </summary>
        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            /// <summary>The player with that id, or null when there is none.</summary>
            public Player GetPlayer(int playerId)
            {
                foreach (Player player in m_lPlayers)
                {
                    if (player.id == playerId)
                        return player;
                }
                return null;
            }
        }

        /// <summary>
        /// The connected devices.
        /// </summary>
        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            /// <summary>The device that was pressed last.</summary>
            public Controller GetLastActiveController()
            {
                return m_oLastActiveController;
            }

            /// <summary>The kind of the device that was pressed last.</summary>
            public ControllerType GetLastActiveControllerType()
            {
                return m_oLastActiveController.type;
            }
        }

        /// <summary>
        /// The input time.
        /// </summary>
        public sealed class TimeHelper
        {
            internal TimeHelper()
            {
            }

            /// <summary>The engine's unscaled time.</summary>
            public float unscaledTime
            {
                get { return UnityEngine.Time.unscaledTime; }
            }
        }
    }
}
