/*
 * Ends a character's level when it arrives. Arrival is watched on the checkpoint's own cell and on
 * the neighbor opposite the triggering direction. CallbackArrival reports the character to the
 * level state, while step-in and step-out do nothing.
 */
namespace FearfulSymmetry
{
	using System.Collections.Generic;
	using TileMap;
	using UnityEngine;

	public class TileCheckpoint_End : TileCheckpoint
	{
		private void Start()
        {
        }

        public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap tileMap)
        {
            List<TileStepEvents> events = new List<TileStepEvents>();

            events.AddRange(tileMap.GetTilesAt<TileStepEvents>(Coord.x, Coord.y));

            // notify on step in of character logics
            Str2DCoordIndexed offsetCoord = Coord;

            // Mirrors the step-in neighbor. For DIR_LEFT at (3,2), step-in watches (2,2), and
            // arrival watches (3,2) and (4,2).
            switch (TriggeringDirection)
            {
                case EDirection.DIR_LEFT:
                    offsetCoord.Set(Coord.x + 1, Coord.y);
                    break;
                case EDirection.DIR_RIGHT:
                    offsetCoord.Set(Coord.x - 1, Coord.y);
                    break;
                case EDirection.DIR_UP:
                    offsetCoord.Set(Coord.x, Coord.y - 1);
                    break;
                case EDirection.DIR_DOWN:
                    offsetCoord.Set(Coord.x, Coord.y + 1);
                    break;
                default:
                    break;
            }

            events.AddRange(tileMap.GetTilesAt<TileStepEvents>(offsetCoord));

            return events.ToArray();
        }

		public override void CallbackStepIn(Tile tile, CharacterActionController objReactingTo)
		{
			// nothing will happen
		}

		public override void CallbackArrival(Tile tile, CharacterActionController objReactingTo)
		{
			GameManager.CurrentLevelState.OnCharacterCompletedLevel(objReactingTo);
		}

		public override void CallbackStepOut(Tile tile, CharacterActionController objReactingTo)
		{
			// nothing will happen
		}
	}
}
