/*
 * Builds a character-to-head-sprite map in Awake, then on request makes every level button under a
 * given panel show the last selected character's head when highlighted or pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using FearfulSymmetry.UI;

public class ChangeHighlightSpriteToCharHead : MonoBehaviour
{
    [Header("Used to sewn a dict(Echar, spr_Head) in run-time ")]
    [SerializeField]
    private Sprite m_imgHeroHead;
    [SerializeField]
    private Sprite m_imgNulanHead;
    [SerializeField]
    private Sprite m_ImgHaimHead;
    private Dictionary<FearfulSymmetry.ECharacters, Sprite> m_dictCharHeadSpr = new Dictionary<FearfulSymmetry.ECharacters, Sprite>();

    public void Awake()
    {
        m_dictCharHeadSpr.Add(FearfulSymmetry.ECharacters.CHAR_HERO, m_imgHeroHead);
        m_dictCharHeadSpr.Add(FearfulSymmetry.ECharacters.CHAR_NULAN, m_imgNulanHead);
        m_dictCharHeadSpr.Add(FearfulSymmetry.ECharacters.CHAR_HAIM, m_ImgHaimHead);
    }

    public void SetButtonSelectionSpriteToCharHead(GameObject MapPanel)
    {
        SpriteState newSpriteState = new SpriteState();

        foreach( UIButtonLevel buttonLevel in MapPanel.GetComponentsInChildren<UIButtonLevel>() )
        {
            // SpriteState is a struct, so the button's copy is edited here and must be assigned
            // back below.
            newSpriteState = buttonLevel.GetComponent<Button>().spriteState;
            // The indexer throws KeyNotFoundException if LastSelectedChar is not one of the three
            // keys added in Awake, such as a combined flag, so the map must be filled before this
            // runs.
            newSpriteState.highlightedSprite = m_dictCharHeadSpr[ GameManager.LastSelectedChar ];
            newSpriteState.pressedSprite = m_dictCharHeadSpr[ GameManager.LastSelectedChar ];

            buttonLevel.GetComponent<Button>().spriteState = newSpriteState;
            buttonLevel.GetComponent<Image>().SetNativeSize();
        }
    }
}
