/*
 * Sets up a level's tile map in Awake. It narrows the global character selection to what the scene
 * allows and activates the selected tracked characters. It wires their movement events and
 * move-validation callbacks into the map. It then lets every obstacle subscribe to the step-event
 * tiles it watches, and only after that starts the character intros. During play, a character's
 * new-movement event runs LaunchEventsFromMoving, which fires moving-to and leaving-from on the
 * tiles involved and updates the character's coordinates. Its step-ended event runs
 * LaunchEventsFromArrived on the new cell. Sprite renderers on the VerticalHeight layer are sorted
 * by their y position, so lower objects draw in front of higher ones.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;
	
	public class FFTileMap : TileMap
	{
		[SerializeField]
		private CharacterActionController[] charsToTrack;

		[SerializeField]
		private ECharacters[] charsToForceIntoSelection = new ECharacters[] { };

		/// <summary>
		/// Sorting layer whose renderers get an order derived from their y position.
		/// </summary>
		[SerializeField]
		private const string m_sLayerToOrder = "VerticalHeight";

		public void Awake()
        {
			SceneDataScript sceneData = GameManager.GameData.GetSceneData(GameManager.CurrentLevel);

			// mask out characters that are not available
			GameManager.CurrentCharacterSelection &= sceneData.SelectableCharachtersMask();
			// An empty intersection falls back to the scene's first selectable character. This
			// happens, for example, when the selection holds only characters that this scene does
			// not offer.
			if (GameManager.CurrentCharacterSelection == 0)
				GameManager.CurrentCharacterSelection = sceneData.SelectableCharachters[0];

			// Forced characters are ORed in after the fallback, so they are present even if the
			// scene's mask excludes them.
			foreach (ECharacters character in charsToForceIntoSelection)
				GameManager.CurrentCharacterSelection |= character;

			// initialize the tracked characters
			foreach (CharacterActionController character in charsToTrack)
			{
				// Only characters that are valid in this scene but not selected are disabled.
				// Characters that are not valid in the scene take the else branch and are
				// activated.
				if (sceneData.IsCharachterValid(character.CharID) 
					&& SingletonComponent<GameManager>.Instance.IsCharacterInCurrentSelection(character.CharID) == false)
				{
					character.gameObject.SetActive(false);

					GameManager.CurrentLevelState.CarachterInputController.DisableObjectSubscriptions(character);
				}
				else
				{
					character.gameObject.SetActive(true);

                    // listen to characters events
                    character.OnMoveUp.AddListener(LaunchEventsFromMoving);
                    character.OnMoveDown.AddListener(LaunchEventsFromMoving);
                    character.OnMoveRight.AddListener(LaunchEventsFromMoving);
                    character.OnMoveLeft.AddListener(LaunchEventsFromMoving);
                    character.OnStepMovementEnded.AddListener(LaunchEventsFromArrived);

                    // set ability callbacks to check if movement is valid
                    character.SetCallbackCanMoveTo(CanMoveTo);

					// Replaces the general callback that was just set, giving the guardian the
					// stricter rule from CanGuardianMoveTo.
					if(character.CharID == ECharacters.CHAR_ENEMYGUARDIAN)
						character.SetCallbackCanMoveTo(CanGuardianMoveTo);

					// Snaps the character to the world position of its grid coordinates and
					// refreshes its draw order.
					character.gameObject.transform.position = GridCoordsToWorldPosition(character.Coords);
					character.UpdateLayerOrder();

					// add character to list of active characters
					GameManager.CurrentLevelState.AddActiveCharacter(character);
	            }
            }

			Debug.LogWarning("BUILDING LEVEL");

			// Runs after the characters are wired, so every obstacle hooks its listeners before
			// StartCharactersIntro is called.
			for (int y = 0; y < tileGrid.Height; ++y)
				for (int x = 0; x < tileGrid.Width; ++x)
					foreach (TileObstacle obstacle in tileGrid[x, y].FilterAllTypes<TileObstacle>())
						obstacle.OnTileMapAddition(this);

			GameManager.CurrentLevelState.StartCharactersIntro();
		}

        /// <summary>
        /// Orders by the tile's current position before the base insert. For example, y = 3.4 gives
        /// order -3, and y = -0.5 floors to -1 and gives order 1.
        /// </summary>
        public override void AddReferencedTileToGrid(Tile objecttoinsert, int x, int y)
        {
			foreach(var spriteRend in objecttoinsert.GetComponentsInChildren<SpriteRenderer>())
				if(spriteRend.sortingLayerName == m_sLayerToOrder)
					spriteRend.sortingOrder = - Mathf.FloorToInt(objecttoinsert.transform.position.y);
			
			base.AddReferencedTileToGrid(objecttoinsert, x, y);
        }

		public override void PostionGameObjectOnGrid(GameObject go, int x, int y)
        {
            // Base positioning runs first, so the sorting order is computed from the new position.
            base.PostionGameObjectOnGrid(go, x, y);

			foreach (var spriteRend in go.GetComponentsInChildren<SpriteRenderer>())
				if (spriteRend.sortingLayerName == m_sLayerToOrder)
					spriteRend.sortingOrder = - Mathf.FloorToInt(go.transform.position.y);
        }

		/// <summary>
		/// Destination tiles get moving-to and the current cell gets leaving-from before Coords
		/// changes, because both lookups read Coords. From (4,5) with offset (2,0), the calls go to
		/// (6,5) and then (4,5), and Coords becomes (6,5).
		/// </summary>
		public void LaunchEventsFromMoving(CharacterActionController goMoving, int xOffset = 0, int yOffset = 0)
		{
			foreach (var events in GetGroupTilesAt(goMoving.Coords.x + xOffset, goMoving.Coords.y + yOffset).FilterAllTypes<TileStepEvents>())
				events.CallbackOnMovingTo(goMoving);

			foreach (var events in GetGroupTilesAt(goMoving.Coords).FilterAllTypes<TileStepEvents>())
				events.CallbackOnLeavingFrom(goMoving);

			goMoving.Coords = new Str2DCoordIndexed(goMoving.Coords.x + xOffset, goMoving.Coords.y + yOffset);
		}

		/// <summary>
		/// Relies on LaunchEventsFromMoving having already moved Coords to the destination.
		/// </summary>
		public void LaunchEventsFromArrived(CharacterActionController goMoving)
		{
			foreach (var events in GetGroupTilesAt(goMoving.Coords).FilterAllTypes<TileStepEvents>())
				events.CallbackOnArrived(goMoving);
		}

		/// <summary>
		/// A cell is allowed only if CanMoveTo accepts it and it holds no start or end checkpoint
		/// tile.
		/// </summary>
		public bool CanGuardianMoveTo(int x, int y)
		{
			return CanMoveTo(x, y) && GetGroupTilesAt(x, y).list.Exists(tile =>
			{
				return tile is TileCheckpoint_End || tile is TileCheckpoint_Start;
			}) == false;
		}
	}
}
