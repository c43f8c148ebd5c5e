/*
 * Writes the total collectible count, prefixed with "X ", into the referenced text once, when the
 * component wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectiblesCounter : MonoBehaviour
{
    [SerializeField]
    private Text m_textCollectiblesNumber;

    private void Awake()
    {
        // Update visuals
        m_textCollectiblesNumber.text = "X " + GameManager.Collectibles.GetTotalNumberOfCollectibles();
    }
}
