/*
 * Bundles one safe-area preset: title and action rectangles plus a native resolution.
 */
using UnityEngine;

namespace SafeArea {
	public class SafeAreaDefinition {

		/// <summary>
		/// When true, the rectangles are screen fractions; otherwise they are pixels.
		/// </summary>
		public bool		Percentile;
		public Rect		SafeTitleArea;
		public Rect		SafeActionArea;
		public Vector2	NativeResolution;

		public SafeAreaDefinition(bool percentile, Rect safeTitleArea, Rect safeActionArea, Vector2 resolution) {

			Percentile			= percentile;
			SafeTitleArea		= safeTitleArea;
			SafeActionArea		= safeActionArea;
			NativeResolution	= resolution;
		}
	}
}
