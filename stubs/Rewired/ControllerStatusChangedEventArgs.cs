// Stand-in for the Rewired input library (not the vendor's code): what a device connection
// event says about the device.
namespace Rewired
{
    using System;

    /// <summary>
    /// The device a connection event is about.
    /// </summary>
    public class ControllerStatusChangedEventArgs : EventArgs
    {
        private readonly int m_iControllerId;
        private readonly ControllerType m_eControllerType;

        internal ControllerStatusChangedEventArgs(int controllerId, ControllerType controllerType)
        {
            m_iControllerId = controllerId;
            m_eControllerType = controllerType;
        }

        /// <summary>The device's id among the devices of its kind.</summary>
        public int controllerId
        {
            get { return m_iControllerId; }
        }

        /// <summary>The kind of device.</summary>
        public ControllerType controllerType
        {
            get { return m_eControllerType; }
        }
    }
}
