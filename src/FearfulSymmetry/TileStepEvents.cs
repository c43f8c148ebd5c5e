/*
 * A tile that publishes three events: a character starting to move onto it, arriving on it, and
 * leaving it. FFTileMap raises them through the Callback methods, and obstacles subscribe to them
 * in OnTileMapAddition.
 */
namespace FearfulSymmetry
{
	using TileMap;
	using UnityEngine;
	using System;
	
    [Serializable]
    public class TileStepEvents : Tile
    {
		public TileEvent OnMovingTo;
		public TileEvent OnArrived;
		public TileEvent OnLeavingFrom;

		/// <summary>
		/// Shared zero-length result for getters that watch no tiles, so no new array is allocated
		/// per call.
		/// </summary>
		private static readonly TileStepEvents[] m_emptyArray = new TileStepEvents[] { };
		public static TileStepEvents[] EmptyArray { get { return m_emptyArray; } }


		public void CallbackOnMovingTo(CharacterActionController goComing)
		{
			// The event fields may be unassigned, so each raise is skipped when its event is null.
			if (OnMovingTo != null)
			{
				OnMovingTo.Invoke(this, goComing);
			}
		}

		public void CallbackOnLeavingFrom(CharacterActionController goLeaving)
		{
			if (OnLeavingFrom != null)
			{
				OnLeavingFrom.Invoke(this, goLeaving);
			}
		}

		public void CallbackOnArrived(CharacterActionController goArrived)
		{
			if (OnArrived != null)
			{
				OnArrived.Invoke(this, goArrived);
			}
		}

		public override void OnTileMapAddition(TileMap tileMapAddedTo)
		{
			base.OnTileMapAddition(tileMapAddedTo);
		}
    }
}
