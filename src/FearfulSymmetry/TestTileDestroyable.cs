/*
 * A test obstacle that returns empty arrays for all three subscription queries, leaving it with no
 * tile step-in, step-out or arrival subscriptions.
 */
using TileMap;

namespace FearfulSymmetry
{
    public class TestTileDestroyable : TileObstacle
    {
        public override TileStepEvents[] GetTilesToSubscribeOnStepIn(TileMap.TileMap tileMap)
        {
            return new TileStepEvents[0];
        }

        public override TileStepEvents[] GetTilesToSubscribeOnStepOut(TileMap.TileMap tileMap)
        {
            return new TileStepEvents[0];
        }

        public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap.TileMap tileMap)
        {
            return new TileStepEvents[0];
        }
    }
}
