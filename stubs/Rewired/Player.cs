// Stand-in for the Rewired input library (not the vendor's code): a player, its buttons by
// action id and the devices assigned to it.
namespace Rewired
{
    using System.Collections.Generic;

    /// <summary>
    /// A player. Its actions read the devices assigned to it only.
    /// </summary>
    public class Player
    {
        private readonly int m_iId;
        private readonly ControllerHelper m_oControllers;

        internal Player(int id)
        {
            m_iId = id;
            m_oControllers = new ControllerHelper(this);
        }

        /// <summary>The player's id.</summary>
        public int id
        {
            get { return m_iId; }
        }

        /// <summary>The devices assigned to this player.</summary>
        public ControllerHelper controllers
        {
            get { return m_oControllers; }
        }

        /// <summary>True while the action's button is held on one of the player's devices.</summary>
        public bool GetButton(int actionId)
        {
            foreach (Controller controller in m_oControllers.Controllers)
            {
                if (controller.IsHeld(actionId))
                    return true;
            }
            return false;
        }

        /// <summary>True in the frame the action's button was pressed on one of the player's devices.</summary>
        public bool GetButtonDown(int actionId)
        {
            foreach (Controller controller in m_oControllers.Controllers)
            {
                if (controller.IsDown(actionId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The devices assigned to a player.
        /// </summary>
        public sealed class ControllerHelper
        {
            private readonly Player m_oPlayer;
            private readonly List<Controller> m_lControllers = new List<Controller>();

            internal ControllerHelper(Player player)
            {
                m_oPlayer = player;
            }

            /// <summary>The assigned devices, in the order they were added.</summary>
            public IEnumerable<Controller> Controllers
            {
                get { return m_lControllers.AsReadOnly(); }
            }

            /// <summary>The number of assigned joysticks.</summary>
            public int joystickCount
            {
                get
                {
                    int count = 0;
                    foreach (Controller controller in m_lControllers)
                    {
                        if (controller.type == ControllerType.Joystick)
                            count++;
                    }
                    return count;
                }
            }

            /// <summary>True when the device of that kind and id is assigned.</summary>
            public bool ContainsController(ControllerType controllerType, int controllerId)
            {
                foreach (Controller controller in m_lControllers)
                {
                    if (controller.type == controllerType && controller.id == controllerId)
                        return true;
                }
                return false;
            }

            /// <summary>Assigns a connected device; it can be taken from the other players.</summary>
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (controller == null || !ReInput.IsConnected(controller))
                    return;

                if (removeFromOtherPlayers)
                    ReInput.RemoveFromPlayers(controller, m_oPlayer);

                if (!m_lControllers.Contains(controller))
                    m_lControllers.Add(controller);
            }

            /// <summary>Assigns the connected device of kind T with that id.</summary>
            public void AddController<T>(int controllerId, bool removeFromOtherPlayers) where T : Controller
            {
                foreach (Controller controller in ReInput.ConnectedControllers())
                {
                    if (controller is T && controller.id == controllerId)
                    {
                        AddController(controller, removeFromOtherPlayers);
                        return;
                    }
                }
            }

            /// <summary>Unassigns every device.</summary>
            public void ClearAllControllers()
            {
                m_lControllers.Clear();
            }

            internal void RemoveController(Controller controller)
            {
                m_lControllers.Remove(controller);
            }
        }
    }
}
