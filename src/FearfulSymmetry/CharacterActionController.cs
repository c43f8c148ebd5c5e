namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;

	/// <summary>
	/// A character on the tile map, driven by the input forwarder and by its animator's clip
	/// events. A step is announced when it starts (the tile map moves Coords then), and the
	/// transform only follows when the Move clip ends.
	/// </summary>
	public class CharacterActionController : MonoBehaviour
	{
		[SerializeField]
		protected Animator m_animatorComp;

		[SerializeField]
		private ECharacters m_eCharID;

		/// <summary>
		/// The starting cell; the tile map keeps it up to date afterwards.
		/// </summary>
		[SerializeField]
		private Str2DCoordIndexed m_strCoords;

		[SerializeField]
		private SpriteRenderer m_sprRendComp;

		public CharacterNewMovementEvent OnMoveUp;
		public CharacterNewMovementEvent OnMoveDown;
		public CharacterNewMovementEvent OnMoveRight;
		public CharacterNewMovementEvent OnMoveLeft;
		public CharacterEndMovementEvent OnStepMovementEnded;

		public System.Action OnSpecialAbility;
		public System.Action<CharacterActionController> OnAbilityAnimationEnded;
		public System.Action<CharacterActionController> OnDeath;
		public System.Action<CharacterActionController> OnDeathAnimationEnded;

		/// <summary>
		/// Shared by every character, so that none starts a step or an ability until all of them
		/// have finished theirs.
		/// </summary>
		private static CharacterAnimatorSynch ms_animatorSynch = new CharacterAnimatorSynch();

		private System.Func<int, int, bool> m_funcCanMoveTo;

		private bool m_bIsKillable = true;

		/// <summary>
		/// The step in progress, kept from its start until the Move clip ends.
		/// </summary>
		private int m_iStepXOffset;
		private int m_iStepYOffset;

		public ECharacters CharID => m_eCharID;

		public Str2DCoordIndexed Coords
		{
			get { return m_strCoords; }
			set { m_strCoords = value; }
		}

		public bool IsKillable
		{
			get { return m_bIsKillable; }
			set { m_bIsKillable = value; }
		}

		public bool IsIdle => m_animatorComp.GetBool(CharactrsAnimatorParameters.Idle);

		/// <summary>
		/// Registered ready after a frame, so that the characters enabled in the same frame start
		/// synchronized together.
		/// </summary>
		void Start()
		{
			SynchAnimator(true);
		}

		/// <summary>
		/// A hidden character must not hold the others back.
		/// </summary>
		void OnDisable()
		{
			ms_animatorSynch.RemoveFromSynch(m_animatorComp);
		}

		public void MoveUp()
		{
			Move(0, 1, CharactrsAnimatorParameters.MovingUp, OnMoveUp);
		}

		public void MoveDown()
		{
			Move(0, -1, CharactrsAnimatorParameters.MovingDown, OnMoveDown);
		}

		public void MoveRight()
		{
			Move(1, 0, CharactrsAnimatorParameters.MovingRight, OnMoveRight);
		}

		public void MoveLeft()
		{
			Move(-1, 0, CharactrsAnimatorParameters.MovingLeft, OnMoveLeft);
		}

		/// <summary>
		/// The character turns to the direction even when the target cell is blocked; Haim's
		/// ability aims with that facing.
		/// </summary>
		private void Move(int xOffset, int yOffset, int iMovingParHash, CharacterNewMovementEvent movementEvent)
		{
			if (IsIdle && IsAnimatorSynchronized())
			{
				m_animatorComp.SetBool(CharactrsAnimatorParameters.MovingUp, iMovingParHash == CharactrsAnimatorParameters.MovingUp);
				m_animatorComp.SetBool(CharactrsAnimatorParameters.MovingDown, iMovingParHash == CharactrsAnimatorParameters.MovingDown);
				m_animatorComp.SetBool(CharactrsAnimatorParameters.MovingRight, iMovingParHash == CharactrsAnimatorParameters.MovingRight);
				m_animatorComp.SetBool(CharactrsAnimatorParameters.MovingLeft, iMovingParHash == CharactrsAnimatorParameters.MovingLeft);

				if (CanMoveTo(Coords.x + xOffset, Coords.y + yOffset))
				{
					SynchAnimator(false);
					m_animatorComp.SetBool(CharactrsAnimatorParameters.Idle, false);

					m_iStepXOffset = xOffset;
					m_iStepYOffset = yOffset;

					movementEvent.Invoke(this, xOffset, yOffset);

					m_animatorComp.SetTrigger(CharactrsAnimatorParameters.Move);
				}
			}
		}

		/// <summary>
		/// Sent by the Move clip's event at its end.
		/// </summary>
		public void PostAnimationMoveAction()
		{
			gameObject.transform.position += Vector3.right * GameManager.GameData.TileSize * m_iStepXOffset + Vector3.up * GameManager.GameData.TileSize * m_iStepYOffset;
			UpdateLayerOrder();
			SetIdle();

			OnStepMovementEnded.Invoke(this);

			AnimatorIsReady();
		}

		/// <summary>
		/// The plain character has no ability.
		/// </summary>
		public virtual void UseAbility()
		{
		}

		protected virtual void TriggerAbilityAnimation()
		{
			m_animatorComp.SetBool(CharactrsAnimatorParameters.Idle, false);
			m_animatorComp.SetTrigger(CharactrsAnimatorParameters.Ability);
		}

		/// <summary>
		/// Sent by the Ability clip's event at its end.
		/// </summary>
		public virtual void PostAnimationAbilityAction()
		{
			if (OnAbilityAnimationEnded != null)
				OnAbilityAnimationEnded(this);
		}

		/// <summary>
		/// A character dies once at most; afterwards, and once it has left the level, this does
		/// nothing.
		/// </summary>
		public void Death(EDeathType eDeathType)
		{
			if (m_bIsKillable)
			{
				m_bIsKillable = false;
				m_animatorComp.SetBool(CharactrsAnimatorParameters.Idle, false);

				m_animatorComp.SetTrigger(CharactrsAnimatorParameters.Death);
				m_animatorComp.SetInteger(CharactrsAnimatorParameters.DeathType, (int)eDeathType);

				if (OnDeath != null)
					OnDeath(this);
			}
		}

		/// <summary>
		/// Sent by the Death clip's event at its end.
		/// </summary>
		public void PostAnimationDeathAction()
		{
			if (OnDeathAnimationEnded != null)
				OnDeathAnimationEnded(this);
		}

		public void SetIdle()
		{
			m_animatorComp.SetBool(CharactrsAnimatorParameters.Idle, true);
		}

		/// <summary>
		/// The same order the tile map gives the tiles at that height, for example -2 at y = 2.7.
		/// </summary>
		public void UpdateLayerOrder()
		{
			m_sprRendComp.sortingOrder = - Mathf.FloorToInt(gameObject.transform.position.y);
		}

		public void SetCallbackCanMoveTo(System.Func<int, int, bool> funcCanMoveTo)
		{
			m_funcCanMoveTo = funcCanMoveTo;
		}

		protected bool CanMoveTo(int x, int y)
		{
			return m_funcCanMoveTo(x, y);
		}

		protected void SynchAnimator(bool bReadyImmediate)
		{
			ms_animatorSynch.SynchAnimator(m_animatorComp, this, bReadyImmediate);
		}

		protected void AnimatorIsReady()
		{
			ms_animatorSynch.AnimatorIsReady(m_animatorComp);
		}

		protected bool IsAnimatorSynchronized()
		{
			return ms_animatorSynch.IsAnimatorSynchronized(m_animatorComp);
		}
	}
}
