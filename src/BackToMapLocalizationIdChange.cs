/*
 * On enable, replaces a UI text with the localized value of an override key, but only when the
 * current level's name contains "BONUS".
 */
using UnityEngine;
using UnityEngine.UI;

public class BackToMapLocalizationIdChange : MonoBehaviour
{
    [Header("If the player is going back to BonusMap ->")]
    [SerializeField]
    Text m_textComponent;
    [SerializeField]
    string m_strOverrideKey = string.Empty;

    // Use this for initialization
    void OnEnable()
    {
        // Prepending an empty string turns a null key into an empty one, so Trim is never called
        // on null.
        if(GameManager.CurrentLevel.ToString().Contains("BONUS"))
            m_textComponent.text = LocalizationManager.GetLocalizedValue((string.Empty + m_strOverrideKey).Trim());
    }
}
