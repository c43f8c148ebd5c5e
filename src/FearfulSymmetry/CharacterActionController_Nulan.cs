/*
 * Implements a flame orb ability. UseAbility starts a coroutine that circles m_goFlameOrb around
 * the character for m_fFlameOrbLifeTime seconds, at m_fFlameOrbitalTileDistance tiles, and then
 * hides the orb. The running coroutine is kept in m_coroutineFlameOrbMovement. This lets
 * PostAnimationAbilityAction stop it and hide the orb if the ability animation ends first. The
 * coroutine clears that field itself when it finishes on its own.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using System.Collections;
	using TileMap;

	public class CharacterActionController_Nulan : CharacterActionController
	{

		public override void UseAbility()
		{
			if (IsIdle && IsAnimatorSynchronized())
			{
				SynchAnimator(false);
				
				m_coroutineFlameOrbMovement = StartCoroutine(CoroutineFlameOrbMovement(m_goFlameOrb));

				if(OnSpecialAbility != null)
					OnSpecialAbility();

				TriggerAbilityAnimation();
			}
		}

		public override void PostAnimationAbilityAction()
		{
			// Only stops the orb if it is still circling, so an orb whose lifetime already ran out
			// is left alone.
			if(m_coroutineFlameOrbMovement != null)
            {
				StopCoroutine(m_coroutineFlameOrbMovement);
				m_goFlameOrb.SetActive(false);
				m_coroutineFlameOrbMovement = null;
			}

			SetIdle();
			AnimatorIsReady();

			base.PostAnimationAbilityAction();
		}

		protected override void TriggerAbilityAnimation()
		{
			base.TriggerAbilityAnimation();
		}

		[HeaderAttribute("FireBlast Vars")]
		[SerializeField]
		private GameObject m_goFlameOrb;

		private Coroutine m_coroutineFlameOrbMovement;

		[SerializeField]
		private float m_fFlameOrbitalTileDistance = 1.0f;

		[SerializeField]
		private float m_fFlameOrbLifeTime = 2.0f;

		IEnumerator CoroutineFlameOrbMovement(GameObject goFlameOrb)
		{
			float _fRange = GameManager.GameData.TileSize * m_fFlameOrbitalTileDistance;
			float _fOrbLifeTime = m_fFlameOrbLifeTime;

			float _fOrbTimeProgression = 0.0f;
			float _fRadiansProgression = 0.0f;

			m_goFlameOrb.transform.position = Vector3.down * _fRange + gameObject.transform.position;
			m_goFlameOrb.SetActive(true);

			// The comparison uses <=, so the last frame can run slightly past the lifetime before
			// the orb is hidden.
			while(_fOrbTimeProgression <= _fOrbLifeTime)
			{
				yield return null;
						
				_fOrbTimeProgression += Time.deltaTime;
				// The angle starts at 3π/2 and makes one full turn per lifetime. With x = -cos and
				// y = sin, the orb starts below the character, is on the left after a quarter of
				// the lifetime and above at half, so it turns clockwise.
				_fRadiansProgression = _fOrbTimeProgression * Mathf.PI * 2 / _fOrbLifeTime + Mathf.PI * 3 / 2;
						
				float _fXPositionOffset = -Mathf.Cos(_fRadiansProgression) * _fRange;
				float _fYPositionOffset = Mathf.Sin(_fRadiansProgression) * _fRange;
						
				// The offsets are added to the character's position every frame, so the orb
				// follows the character while it moves.
				m_goFlameOrb.transform.position = Vector3.up * _fYPositionOffset + Vector3.right * _fXPositionOffset + gameObject.transform.position;
			}

			m_goFlameOrb.SetActive(false);
			m_coroutineFlameOrbMovement = null;
		}
	}
}
