/*
 * On enable, replaces a UI text with the localized value of its key, but only when the configured
 * level is recorded as completed by any character.
 */
using FearfulSymmetry;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationIdChangeOnLevelCompleted : MonoBehaviour
{
    [SerializeField]
    Text m_textComponent;
    [SerializeField]
    ELevels m_eLevelToBeCompleted;
    [SerializeField]
    string m_strKey = string.Empty;

    void OnEnable()
    {
        if(GameManager.CompletedLevels.ContainsCharacter(m_eLevelToBeCompleted, ECharacters.CHAR_ANY))
            m_textComponent.text = LocalizationManager.GetLocalizedValue((string.Empty + m_strKey).Trim());
    }
}
