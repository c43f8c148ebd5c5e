// Stand-in for the Rewired input library (not the vendor's code): the kinds of input device.
namespace Rewired
{
    /// <summary>
    /// The kind of an input device.
    /// </summary>
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }
}
