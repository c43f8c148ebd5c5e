using System.ComponentModel;
using UnityEngine;

namespace TileMap{
	public class TileMap : MonoBehaviour {


		/// <summary>
		/// World offsets step by twice this value per cell. With 0.5, cell (0,0) centres at the map
		/// origin plus (0.5, 0.5).
		/// </summary>
		public float m_fHalfSizeOfOneTileUnit = 0.5f; // We will assume this is a tilemap without rotation, a square and with the scale 1,1,1. We have 64 Pixels per unit. A tile is 128X128 pixels. Therefore
		// each tile is 128/64 = 2 unit scaled when drawn or moved

		public int width = 2; // Width of the grid
        public int height = 2; // height of the grid

       	public GroupTileGrid tileGrid;

		/// <summary>
		/// Adds an instance of the gameobject to the grid. We use a reference to the prototype.
		/// </summary>
		/// <param name="objecttoinsert">Prototype of the game  object to insert.</param>
		/// <param name="coord">Coordinates in the Tile grid. (0, 0) will be the center.</param>
		public void AddReferencedTileToGrid(Tile objecttoinsert, Str2DCoordIndexed coord){

			AddReferencedTileToGrid(objecttoinsert, coord.x, coord.y);
		}

		/// <summary>
		/// Adds an instance of the gameobject to the grid. We use a reference to the prototype.
		/// </summary>
		/// <param name="objecttoinsert">Prototype of the game  object to insert.</param>
		/// <param name="x">The x coordinate in the Tile grid. (0) will be the center. .</param>
		/// <param name="y">The y coordinate in the Tile grid. (0) will be the center. .</param>
		public virtual void AddReferencedTileToGrid(Tile objecttoinsert, int x, int y){

			// Validates the position we want to insert
			if(AreCoordsInsideGrid(x, y)){


				// The passed tile itself is moved, not a copy of it. Adding the same tile twice
				// places it in two cells.
				GameObject goToAdd = objecttoinsert.gameObject;
				goToAdd.transform.position = GridCoordsToWorldPosition(x, y);

				Tile tileToAdd = goToAdd.GetComponent<Tile>();
				tileToAdd.Coord = new Str2DCoordIndexed(x, y);

				GetGroupTilesAt(x, y).list.Add(tileToAdd);


				tileToAdd.OnTileMapAddition(this);

			}
			else{
				Debug.LogError("TILE MAP: Could not add Tile to out-of-bound position " + x + " " + y);
			}

		}

		public void PostionGameObjectOnGrid(GameObject go, Str2DCoordIndexed coords){

			PostionGameObjectOnGrid(go, coords.x, coords.y);
		}

		public virtual void PostionGameObjectOnGrid(GameObject go, int x, int y){
			go.transform.position = GridCoordsToWorldPosition(x, y);
		}




		/// <summary>
		/// Grids the coords to world position.
		/// </summary>
		/// <returns>A Vector2 (x,y) value position</returns>
		/// <param name="coords">A structure</param>
		public Vector2 GridCoordsToWorldPosition(Str2DCoordIndexed coords){
			return GridCoordsToWorldPosition(coords.x, coords.y);
		}

		/// <summary>
		/// Grids the coords to world position.
		/// </summary>
		/// <returns>A Vector2 (x,y) value position</returns>
		/// <param name="x">The x coordinate in the Tile grid. (0) will be the center. .</param>
		/// <param name="y">The y coordinate in the Tile grid. (0) will be the center. .</param>
		public Vector2 GridCoordsToWorldPosition(int x, int y){
			// Cell x spans from origin plus 2*half*x to origin plus 2*half*(x+1). For example, x =
			// -1 with half 0.5 gives origin minus 0.5. Rotation and scale of the map are ignored.
			return new Vector2(this.gameObject.transform.position.x + m_fHalfSizeOfOneTileUnit * (2 * x + 1), 
			                this.gameObject.transform.position.y + m_fHalfSizeOfOneTileUnit * (2 * y + 1));
		}

		/// <summary>
		/// Determines whether this instance can move to the specified coords.
		/// </summary>
		/// <returns><c>true</c> if this instance can move to the specified coord; otherwise, <c>false</c>.</returns>
		/// <param name="coord">Coord.</param>
		public bool CanMoveTo(Str2DCoordIndexed coord){

			return CanMoveTo(coord.x, coord.y);
		}

		/// <summary>
		/// Determines whether this instance can move to the specified coords.
		/// </summary>
		/// <returns><c>true</c> if this instance can move to the specified coord; otherwise, <c>false</c>.</returns>
		/// <param name="x">The x coordinate in the Tile grid. (0) will be the center. .</param>
		/// <param name="y">The y coordinate in the Tile grid. (0) will be the center. .</param>
		public bool CanMoveTo(int x, int y){

			// Evaluation short-circuits, so an out-of-range cell is never indexed.
			return AreCoordsInsideGrid(x, y) && GetGroupTilesAt(x, y).IsGroupWalkable();
		}
		
		/// <summary>
		/// Gets the tiles contained in the grid coordinates provided
		/// </summary>
		/// <param name="coords">Coordinates.</param>
		public GroupTile GetGroupTilesAt(Str2DCoordIndexed coords){
			return GetGroupTilesAt(coords.x, coords.y);
		}
		
		/// <summary>
		/// Gets the tiles contained in the grid coordinates provided
		/// </summary>
		/// <param name="x">The x coordinate in the Tile grid. (0) will be the center. .</param>
		/// <param name="y">The y coordinate in the Tile grid. (0) will be the center. .</param>
		public GroupTile GetGroupTilesAt(int x, int y){

			// Shifts centred coordinates into array indices. For a width of 4, x = -2 maps to 0
			// and x = 1 maps to 3. There is no bounds check, so callers must validate first.
			return tileGrid[x + tileGrid.Width/2, y + tileGrid.Height/2];

		}
		
		public TTile[] GetTilesAt<TTile>(Str2DCoordIndexed coords) where TTile : Tile{
			return GetTilesAt<TTile>(coords.x, coords.y);
		}
		
		public TTile[] GetTilesAt<TTile>(int x, int y) where TTile : Tile{
			return GetGroupTilesAt(x, y).FilterAllTypes<TTile>();
		}
		
		
		/// <summary>
		/// Cleans the lost references. Will find any elements in the list that is null and remove them
		/// </summary>
		public void CleanLostReferences(){

			for(int i =0; i < tileGrid.Height ; i++){
				for(int j =0; j < tileGrid.Width ; j++){

					// Removes only entries that Unity reports as destroyed or null; valid tiles
					// stay.
					tileGrid[j, i].list.RemoveAll( val => val == null);

				}
			}

		}

		/// <summary>
		/// Cleans the lost references at the position specified
		/// </summary>
		public void CleanLostReferencesAt(Str2DCoordIndexed coords){
			
			CleanLostReferencesAt(coords.x, coords.y);
		}
		
		public void CleanLostReferencesAt(int x, int y){


			GetGroupTilesAt(x, y).list.RemoveAll( val => val == null);
			
			
		}





		public bool AreCoordsInsideGrid(Str2DCoordIndexed coord){
			return AreCoordsInsideGrid(coord.x, coord.y);
		}

		public bool AreCoordsInsideGrid(int x, int y){
			int halfWidth = tileGrid.Width / 2;
			int halfHeight = tileGrid.Height / 2;
			// Valid x runs from -W/2 to W-W/2-1, as GetGroupTilesAt indexes. For an odd width of 5,
			// that is -2 to 2.
			return x >= -halfWidth && x <= tileGrid.Width-halfWidth-1  && y >= -halfHeight && y <= tileGrid.Height-halfHeight-1;
		}

		[ContextMenu("PrintGrid")]
		void PrintGrid(){

			Debug.Log("SIze is " + (tileGrid == null?"null": tileGrid.Width + " " + tileGrid.Height));

		}


	}

}
