using Platforms;
using Rewired;
using UnityEngine;

/// <summary>
/// A component for showing and hiding a UI element based on whether or not the user is
/// currently using a specific input device.
/// </summary>
public class ShowWithInputDevice : MonoBehaviour
{
    [SerializeField]
    private EInputDevice m_eInputDeviceRequired;
    [SerializeField]
    private GameObject[] m_goaTargets;

    /// <summary>
    /// Evaluated only on enable, so a device change while the object stays active does not update
    /// the targets until it is re-enabled.
    /// </summary>
    void OnEnable()
    {

        bool bEnable = this.ShowConditionsAreMet();

        // Show or hide all the targets
        foreach (GameObject target in m_goaTargets)
        {
            target.SetActive(bEnable);
        }

    }

    /// <summary>
    /// Mouse counts as keyboard here, so D_KEYBOARD hints stay visible for mouse users, while D_PAD
    /// matches only joystick input.
    /// </summary>
    public bool ShowConditionsAreMet()
    {
        // D_NONE always hides and D_ANY always shows, whatever device was used last.
        if (m_eInputDeviceRequired == EInputDevice.D_NONE)
        {
            return false;
        }

        if (m_eInputDeviceRequired == EInputDevice.D_ANY)
        {
            return true;
        }

        if (ReInput.controllers.GetLastActiveControllerType() == ControllerType.Joystick && m_eInputDeviceRequired == EInputDevice.D_PAD)
        {
            return true;
        }

        if (ReInput.controllers.GetLastActiveControllerType() == ControllerType.Keyboard || (ReInput.controllers.GetLastActiveControllerType() == ControllerType.Mouse))
        {
            if (m_eInputDeviceRequired == EInputDevice.D_KEYBOARD)
            {
                return true;
            }
        }
        return false;
    }
}
