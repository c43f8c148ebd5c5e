namespace TileMap{
	/// <summary>
	/// Grid coordinates, (0, 0) being the centre. A struct, so a copy can be changed without
	/// moving the original.
	/// </summary>
	[System.Serializable]
	public struct Str2DCoordIndexed{
		public int x;
		public int y;

		public Str2DCoordIndexed(int x, int y){
			this.x = x;
			this.y = y;
		}

		public void Set(int x, int y){
			this.x = x;
			this.y = y;
		}
	}
}
