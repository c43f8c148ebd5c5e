/*
 * A collectible tile tied to one character. Awake hides it when that character is not in the
 * current selection, or when the collectibles record already holds an entry for this level and
 * selection. Any 2D trigger contact plays its collected animation and reports it to the level
 * state.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;
	
	public class TileCharacterCollectible : TileLayerOrderOffset
	{
		[SerializeField]
		private Animator m_animatorComp;

		[SerializeField]
		private ECharacters m_eShowWithCharacter;

		private static int ms_iCollectedParHash = Animator.StringToHash("TriggerCollected");
		public static int Collected				{ get { return ms_iCollectedParHash;			} }

		public ECharacters CharacterAssociated => m_eShowWithCharacter;

		public virtual void Awake()
		{
			if(!SingletonComponent<GameManager>.Instance.IsCharacterInCurrentSelection(m_eShowWithCharacter)
				|| GameManager.Collectibles.ContainsCollectible(GameManager.CurrentLevel, GameManager.CurrentCharacterSelection))
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Nothing here filters the collider, so whichever collider enters counts as collecting the
		/// tile.
		/// </summary>
		public void OnTriggerEnter2D(Collider2D collision)
		{
			m_animatorComp.SetTrigger(Collected);
			GameManager.CurrentLevelState.CollectibleCollected(this);
		}

	}
}
