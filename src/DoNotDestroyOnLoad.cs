/*
 * Keeps its GameObject alive across scene loads, or destroys it on the next level load when the
 * flag is set.
 */
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour
{
    [SerializeField]
    bool m_bDestroyOnLoad;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        if (m_bDestroyOnLoad)
        {
            Destroy(gameObject);
        }
    }
}
