// The Logos scene's timeline, part of the scene loader's stand-in: it plays the progressive text
// and, once the text is complete, goes on to the main menu.
using UnityEngine;

public class LogosTimeline : MonoBehaviour
{
    private void Start()
    {
        GetComponent<TextProgressiveDialogue>().StartProgressiveDialogue(() => GameManager.LoadMainMenu(true));
    }
}
