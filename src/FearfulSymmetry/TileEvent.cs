/*
 * UnityEvent carrying the tile that raised it and the character involved.
 */
namespace FearfulSymmetry
{
	using UnityEngine.Events;

	[System.Serializable]
	public class TileEvent : UnityEvent<TileMap.Tile, CharacterActionController>
	{
		/// <summary>
		/// Goes through AddListener, which adds a runtime listener that is not saved with the
		/// serialized event.
		/// </summary>
		public void AddPersistentListener(UnityAction<TileMap.Tile, CharacterActionController> action)
		{
			base.AddListener(action);
		}
	}
}
