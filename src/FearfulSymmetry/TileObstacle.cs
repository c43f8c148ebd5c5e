/*
 * Base for map obstacles. Awake sets the starting animator state. OnTileMapAddition, which
 * FFTileMap calls for every obstacle on the grid, subscribes three virtual callbacks to the
 * step-event tiles named by three virtual getters. The base getters return an empty array, so a
 * plain obstacle listens to nothing and each subclass chooses which cells to watch. The base
 * callbacks only log.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;

	public class TileObstacle : Tile
	{
		[SerializeField]
		private Animator m_animatorComp;

		[SerializeField]
		private bool m_bStartsActive = true;


		public Animator AnimatorComp => m_animatorComp;

		public bool StartsActive => m_bStartsActive;

		/// <summary>
		/// Exactly one of the two animator bools is set here, depending on m_bStartsActive.
		/// </summary>
		public virtual void Awake()
		{
			if (m_bStartsActive)
				Activate();
			else
				Deactivate();
		}

		public override void OnTileMapAddition(TileMap tileMapAddedTo)
		{
			base.OnTileMapAddition(tileMapAddedTo);

			// Step-in listeners fire when a character starts moving onto a watched tile, before
			// its coordinates change.
			foreach (TileStepEvents eventToInterceptIn in GetTilesToSubscribeOnStepIn(tileMapAddedTo))
				eventToInterceptIn.OnMovingTo.AddPersistentListener(CallbackStepIn);

			foreach (TileStepEvents eventToInterceptOut in GetTilesToSubscribeOnStepOut(tileMapAddedTo))
				eventToInterceptOut.OnLeavingFrom.AddPersistentListener(CallbackStepOut);

			foreach (TileStepEvents eventToInterceptIn in GetTilesToSubscribeOnArrival(tileMapAddedTo))
				eventToInterceptIn.OnArrived.AddPersistentListener(CallbackArrival);
		}

		public virtual TileStepEvents[] GetTilesToSubscribeOnStepIn(TileMap tileMap)
		{
			return TileStepEvents.EmptyArray;
		}

		public virtual TileStepEvents[] GetTilesToSubscribeOnStepOut(TileMap tileMap)
		{
			return TileStepEvents.EmptyArray;
		}

		public virtual TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap tileMap)
		{
			return TileStepEvents.EmptyArray;
		}

		public virtual void CallbackStepIn(Tile tile, CharacterActionController objReactingTo)
		{
			Debug.Log(Time.time + ": STEPIN for obst in " + Coord.x + "," + Coord.y);
		}

		public virtual void CallbackStepOut(Tile tile, CharacterActionController objReactingTo)
		{
			Debug.Log(Time.time + ": STEPOUT for obst in " + Coord.x + "," + Coord.y);
		}

		public virtual void CallbackArrival(Tile tile, CharacterActionController objReactingTo)
		{
			Debug.Log(Time.time + ": ARRIVED for obst in " + Coord.x + "," + Coord.y);
		}

		public virtual void Activate()
		{
			// Skipped when no animator is assigned, so obstacles without an animator can still be
			// activated and deactivated.
			if (m_animatorComp)
				m_animatorComp.SetBool(TileObstaclesAnimatorParameters.IssuedActivation, true);
		}

		public virtual void Deactivate()
		{
			if (m_animatorComp)
				m_animatorComp.SetBool(TileObstaclesAnimatorParameters.IssuedDeactivation, true);
		}

		public virtual void Destroy(EDeathType eDeathType)
		{
			if (m_animatorComp)
			{
				// The death type is passed as its integer value, together with the destroy
				// trigger.
				m_animatorComp.SetTrigger(TileObstaclesAnimatorParameters.Destroy);
				m_animatorComp.SetInteger(TileObstaclesAnimatorParameters.DestroyType, (int)eDeathType);
			}
		}
	}
}
