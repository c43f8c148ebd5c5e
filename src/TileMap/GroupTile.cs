using System.Collections.Generic;

namespace TileMap{
	/// <summary>
	/// The tiles that share one cell of the grid.
	/// </summary>
	[System.Serializable]
	public class GroupTile{
		public List<Tile> list = new List<Tile>();

		/// <summary>
		/// An empty cell is not walkable; a cell is walkable when every tile in it is.
		/// </summary>
		public bool IsGroupWalkable(){
			return list.Count > 0 && list.TrueForAll(tile => tile.IsWalkable);
		}

		public T[] FilterAllTypes<T>() where T : Tile{
			List<T> result = new List<T>();
			foreach(Tile tile in list){
				if(tile is T)
					result.Add((T)tile);
			}
			return result.ToArray();
		}
	}
}
