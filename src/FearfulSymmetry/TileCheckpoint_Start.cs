/*
 * Starts a level for a character. Moving onto the watched neighbor makes the start tile unwalkable
 * and reports the start. Arriving on that same neighbor reports the character as ready to move.
 */
namespace FearfulSymmetry
{
	using TileMap;

	public class TileCheckpoint_Start : TileCheckpoint
	{
		public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap tileMap)
		{
			return GetTilesToSubscribeOnStepIn(tileMap);
		}

		public override void CallbackArrival(Tile tile, CharacterActionController objReactingTo)
        {
            GameManager.CurrentLevelState.OnCharacterReadyToMove(objReactingTo);
        }

		public override void CallbackStepIn(Tile tile, CharacterActionController objReactingTo)
		{
			IsWalkable = false; // once somebody arrives, close the start door

			GameManager.CurrentLevelState.OnCharacterStartedLevel(objReactingTo);
		}

		public override void CallbackStepOut(Tile tile, CharacterActionController objReactingTo)
		{
			// nothing will happen
		}
	}
}
