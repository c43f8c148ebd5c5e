using UnityEngine;

namespace TileMap{
	[System.Serializable]
	[DisallowMultipleComponent]
	public class Tile : MonoBehaviour {

    	[SerializeField] 
		Str2DCoordIndexed strCoord; // Postion in the list of the tile

		[SerializeField]
		bool m_bIsWalkable = true; // A tile can be hindered

		public Str2DCoordIndexed Coord{
			get {
				return strCoord;
			}
			set {
				strCoord = value;
			}
		}

		public bool IsWalkable{
			get {
				return m_bIsWalkable;
			}
			set{
				m_bIsWalkable = value;
			}
		}

		/// <summary>
		/// Called after the tile is positioned and added to its grid cell.
		/// </summary>
		public virtual void OnTileMapAddition(TileMap tileMapAddedTo){

			// Nothing for now


		}

	}

}
