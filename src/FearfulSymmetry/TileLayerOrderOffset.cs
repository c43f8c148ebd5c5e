/*
 * Once the tile joins the map, sets its sprite's sorting order from its y position plus
 * m_iLayerOrderOffset. For y = 2.5 and an offset of 1, floor(-1.5) gives -2.
 */
namespace FearfulSymmetry
{
	using TileMap;
	using UnityEngine;
	
	public class TileLayerOrderOffset : Tile
	{
		[SerializeField]
		private SpriteRenderer m_sprRendComp;

		[SerializeField]
		private int m_iLayerOrderOffset;

		public override void OnTileMapAddition(TileMap tileMapAddedTo)
        {
			base.OnTileMapAddition(tileMapAddedTo);

			m_sprRendComp.sortingOrder = Mathf.FloorToInt(-gameObject.transform.position.y + m_iLayerOrderOffset);
		}
	}
}
