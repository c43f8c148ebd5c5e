/*
 * Shows localized strings from the LocalizationManager singleton in the attached Text, reapplying
 * the stored key each time the component is enabled.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof (Text))]
public class LocalizedText : MonoBehaviour{

	[SerializeField] private Text m_textComponent;
	
	public string key;

	void OnEnable(){

		SetLocalizedText(key);
	}

	public void SetLocalizedText(string newKey){
		// Concatenating with string.Empty turns a null key into an empty one, so Trim is never
		// called on null.
		key = (string.Empty + newKey).Trim();
		m_textComponent.text = LocalizationManager.GetLocalizedValue(key);

		m_textComponent.font = LocalizationManager.CurrentFont;
	}

	public void SetLocalizedTextFromMultipleKeys(string strSeparator, params string[] newKeys){

		// We have to trim some keys
		string[] keysReady = new string[newKeys.Length];
		for(int i =0; i < keysReady.Length; i++){
			keysReady[i] = LocalizationManager.GetLocalizedValue((string.Empty + newKeys[i]).Trim());
		}


		// Unlike SetLocalizedText, this leaves the stored key and the font unchanged.
		m_textComponent.text = string.Join(strSeparator, keysReady);
	}

}
