using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;

public class TextProgressiveDialogue : MonoBehaviour
{
	// Serialize fields
    [SerializeField]
	private Text m_textComponent;

	public UnityEvent OnTextUpdated;

    [SerializeField]
	private float m_fCharPerSecond = 1.0f;

	public TextProgressiveDialogue() :base() {
	}

    public void StartProgressiveDialogue() {
        StartCoroutine( this.CoroutineProgressText() );
    }

    public void StartProgressiveDialogue( System.Action onTextCompleted = null ) {
        StartCoroutine( this.CoroutineProgressText( onTextCompleted ) );
    }

    /// <summary>
    /// Shows the text the component already holds, one character at a time; the full string is read
    /// at the start and the field is cleared.
    /// </summary>
    private System.Collections.IEnumerator CoroutineProgressText( System.Action onTextCompleted = null ) {
        string strFullText = m_textComponent.text;
        float _fProgression = 0.0f;
        int _iNextCharIndex = -1;
        int _iCharInLastUpdate = 0; // Char index                nextChardex == _charsPerFrame + lastCharIndex (supp. charpersecond is not updated while text is progressing)
        m_textComponent.text = string.Empty;

        // The loop stops once the last index is reached; an empty text shows nothing and the
        // completion callback runs at once.
        while( _iNextCharIndex < strFullText.Length - 1 ) {
            // Yielding before rather than after doesn't yeld delay in text
            yield return null;

            // Progression are faster the more this isn't reset (count of seconds), so new char count must be added to the last char count so text isn't reset
            _fProgression += Time.deltaTime * m_fCharPerSecond;

            // How many chars for last display loop? +1 cause, say we removed 'any' len, including 0, we have to keep one char, so index+1 becomes text len
            _iNextCharIndex = Mathf.Min( Mathf.FloorToInt( _fProgression ), strFullText.Length - 1 );

            // Travel
            _iCharInLastUpdate = ( _iNextCharIndex + 1 ) - m_textComponent.text.Length;
            m_textComponent.text += strFullText.Substring( m_textComponent.text.Length, _iCharInLastUpdate );

            // Audio
            if( OnTextUpdated != null && _iCharInLastUpdate > 0 ) {
                OnTextUpdated.Invoke();
            }
        } // while

        if( onTextCompleted != null ) {
            onTextCompleted.Invoke();
        }
    } // coroutine
} // class
