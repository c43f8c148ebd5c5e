/*
 * Base for level checkpoints. It watches the step-event tiles on the neighbor in
 * m_eTriggeringTileDirection, so moving onto or leaving that neighbor reaches the checkpoint's
 * callbacks.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;
	
	public class TileCheckpoint : TileObstacle
	{
		[SerializeField]
		private EDirection m_eTriggeringTileDirection;

		public EDirection TriggeringDirection => m_eTriggeringTileDirection;

		public override TileStepEvents[] GetTilesToSubscribeOnStepIn(TileMap tileMap)
		{
			switch (m_eTriggeringTileDirection)
			{
				case EDirection.DIR_LEFT:
					return tileMap.GetTilesAt<TileStepEvents>(Coord.x - 1, Coord.y);

				case EDirection.DIR_RIGHT:
					return tileMap.GetTilesAt<TileStepEvents>(Coord.x + 1, Coord.y);

				case EDirection.DIR_UP:
					// Up is y + 1 and down is y - 1. Any other direction watches the checkpoint's
					// own cell.
					return tileMap.GetTilesAt<TileStepEvents>(Coord.x, Coord.y + 1);

				case EDirection.DIR_DOWN:
					return tileMap.GetTilesAt<TileStepEvents>(Coord.x, Coord.y - 1);

				default:
					return tileMap.GetTilesAt<TileStepEvents>(Coord.x, Coord.y);
			}
		}

		public override TileStepEvents[] GetTilesToSubscribeOnStepOut(TileMap tileMap)
		{
			return GetTilesToSubscribeOnStepIn(tileMap);
		}


		/// <summary>
		/// These empty overrides keep TileObstacle.Awake from setting animator bools on
		/// checkpoints.
		/// </summary>
		public override void Activate()
		{
		}

		public override void Deactivate()
		{
		}
	}
}
