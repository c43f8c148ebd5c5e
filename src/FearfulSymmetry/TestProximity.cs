/*
 * A test obstacle that subscribes to step-in and step-out events on the 3×3 block centred on its
 * own tile, and to no arrival events.
 */
using System.Collections.Generic;
using TileMap;

namespace FearfulSymmetry
{
    public class TestProximity : TileObstacle
    {
        public override TileStepEvents[] GetTilesToSubscribeOnStepIn(TileMap.TileMap tileMap)
        {
            List<TileStepEvents> result = new List<TileStepEvents>();

            // Worked example: at (5,5) this visits x from 4 to 6 and y from 4 to 6, which is nine
            // cells including the obstacle's own.
            for (int i = Coord.y - 1; i <= Coord.y + 1; i++)
            {
                for (int j = Coord.x - 1; j <= Coord.x + 1; j++)
                {
                    result.AddRange(tileMap.GetGroupTilesAt(j, i).FilterAllTypes<TileStepEvents>());
                }
            }
            return result.ToArray();
        }

        public override TileStepEvents[] GetTilesToSubscribeOnStepOut(TileMap.TileMap tileMap)
        {
            List<TileStepEvents> result = new List<TileStepEvents>();

            // Step-out uses the same nine cells, so leaving any tile that step-in watches is
            // reported too.
            for (int i = Coord.y - 1; i <= Coord.y + 1; i++)
            {
                for (int j = Coord.x - 1; j <= Coord.x + 1; j++)
                {
                    result.AddRange(tileMap.GetGroupTilesAt(j, i).FilterAllTypes<TileStepEvents>());
                }
            }
            return result.ToArray();
        }

        public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap.TileMap tileMap)
        {
            return new TileStepEvents[0];
        }
    }
}
