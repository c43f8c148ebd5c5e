/*
 * Each frame sets the sprite's sorting order from its height, so lower objects draw in front. For
 * example, y 2.5 with offset 3 gives floor(0.5), which is 0.
 */
using UnityEngine;

public class LayerOrderUpdater : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer m_sprRendComp;
    [SerializeField]
    int m_iLayerOrderOffset;

    private void Update()
    {
        m_sprRendComp.sortingOrder = Mathf.FloorToInt(-gameObject.transform.position.y + m_iLayerOrderOffset);
    }
}
