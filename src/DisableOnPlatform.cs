using Platforms;
using UnityEngine;

/// <summary>
/// Disables this object if it's on the specified platform.
/// </summary>
public class DisableOnPlatform : MonoBehaviour
{
    [SerializeField]
    private EPlatforms m_eOnPlatform;

    /// <summary>
    /// This runs each time the object is enabled, so it cannot be re-enabled on a matching
    /// platform.
    /// </summary>
    private void OnEnable()
    {
        gameObject.SetActive(!DisableConditionsAreMet());
    }

    public bool DisableConditionsAreMet()
    {
        // P_NONE means no platform is selected, and the object is never disabled.
        if (m_eOnPlatform == EPlatforms.P_NONE)
            return false;
        if (m_eOnPlatform == EPlatforms.P_ANY)
            return true;
        if (m_eOnPlatform == EPlatforms.P_EDITORONLY)
            return true;
        else
        {
            // The current platform is always taken as PC, so only P_PC, P_ANY and P_EDITORONLY
            // disable the object.
            return EPlatforms.P_PC == m_eOnPlatform;
        }
    }
}
