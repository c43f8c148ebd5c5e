namespace SafeArea {
	/// <summary>
	/// Indexes SafeAreaMain's table: the fractional definition first, then the 1920x1080 pixel one.
	/// </summary>
	public enum Platforms {
		Percentile,
		Native1080p,
	}
}
