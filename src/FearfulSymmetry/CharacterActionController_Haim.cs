/*
 * Implements a teleport ability. When the character is idle and its animator is synchronized,
 * UseAbility reads the facing direction from the animator's movement bools and aims a jump of
 * m_iTeleportDistanceTiles tiles that way. A valid target fires the matching new-movement event,
 * which carries the tile offset to listeners. An invalid target queues a death for when the
 * ability animation ends. In both cases a coroutine waits for TriggerPositionChange before it
 * moves the transform, so the visible jump happens only once that method is called.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using System.Collections;
	using TileMap;
	using Rewired;

	public class CharacterActionController_Haim : CharacterActionController
	{
		public override void UseAbility()
		{
			if (IsIdle && IsAnimatorSynchronized())
			{
				SynchAnimator(false);
				
				// Both offsets stay zero when no direction bool is set; the target is then the
				// current tile and no move event fires.
				int xOffset = 0;
				int yOffset = 0;
				
				CharacterNewMovementEvent movementEvent = null;
				
				if (m_animatorComp.GetBool(CharactrsAnimatorParameters.MovingRight))
				{
					xOffset = m_iTeleportDistanceTiles;
					movementEvent = OnMoveRight;
					
				}
				else if (m_animatorComp.GetBool(CharactrsAnimatorParameters.MovingLeft))
				{
					xOffset = -m_iTeleportDistanceTiles;
					movementEvent = OnMoveLeft;
				}
				else if (m_animatorComp.GetBool(CharactrsAnimatorParameters.MovingDown))
				{
					yOffset = -m_iTeleportDistanceTiles;
					movementEvent = OnMoveDown;
				}
				else if (m_animatorComp.GetBool(CharactrsAnimatorParameters.MovingUp))
				{
					yOffset = m_iTeleportDistanceTiles;
					movementEvent = OnMoveUp;
				}
				
				// With the default distance of 2, facing right from (4,5), the check is made on
				// (6,5) and the world destination is two tile sizes to the right.
				if(CanMoveTo(Coords.x + xOffset, Coords.y + yOffset))
				{
					if(movementEvent != null)
						movementEvent.Invoke(this, xOffset, yOffset);
					
					StartCoroutine(CoroutineWaitForPositionChange(gameObject.transform.position + Vector3.right * GameManager.GameData.TileSize * xOffset + Vector3.up * GameManager.GameData.TileSize * yOffset));
				}
				else
				{
					OnAbilityAnimationEnded += (CharacterActionController character) => character.Death(EDeathType.DEATH_NORMAL);

					// A failed jump still animates and moves the transform, but passes false so
					// that OnStepMovementEnded is not raised.
					StartCoroutine(CoroutineWaitForPositionChange(gameObject.transform.position + Vector3.right * GameManager.GameData.TileSize * xOffset + Vector3.up * GameManager.GameData.TileSize * yOffset, false));
				}
                if(OnSpecialAbility != null)
                    OnSpecialAbility();

				TriggerAbilityAnimation();
			}
		}

		public override void PostAnimationAbilityAction()
		{
			SetIdle();
			AnimatorIsReady();

			base.PostAnimationAbilityAction();
		}

		protected override void TriggerAbilityAnimation()
		{
			base.TriggerAbilityAnimation();
		}

		[SerializeField]
		private int m_iTeleportDistanceTiles = 2;

		bool m_bTriggerPositionChange = false;

		public void TriggerPositionChange()
		{
			m_bTriggerPositionChange = true;
		}

		IEnumerator CoroutineWaitForPositionChange(Vector3 v3Destination, bool bLaunchEvents = true)
		{
			// Polled once per frame. If the flag is already set when the coroutine starts, the
			// move happens on its first run.
			while(true)
			{
				if(m_bTriggerPositionChange)
					break;

				yield return null;
			}

			gameObject.transform.position = v3Destination;
			UpdateLayerOrder();

			if(bLaunchEvents && OnStepMovementEnded != null)
				OnStepMovementEnded.Invoke(this);

			// Cleared after the move so that the next ability use waits for a fresh
			// TriggerPositionChange call.
			m_bTriggerPositionChange = false;
		}
	}
}
