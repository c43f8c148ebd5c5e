/*
 * Hashes each character Animator parameter name once, in static field initializers. The hashes are
 * exposed as read-only properties, so calls such as GetBool and SetTrigger pass an integer instead
 * of hashing the string every time. CharacterActionController_Haim reads the four movement bools
 * through these properties to choose the teleport direction.
 */
namespace FearfulSymmetry
{
	using UnityEngine;

	public static class CharactrsAnimatorParameters
	{
		/// <summary>
		/// Each string must match the parameter name in the Animator Controller exactly, because
		/// only its hash reaches the animator. A renamed parameter produces a different hash that
		/// no longer matches.
		/// </summary>
		private static int ms_iMovingRightParHash = Animator.StringToHash("isMovingRight");
		public static int MovingRight				{ get { return ms_iMovingRightParHash; } }
	
		private static int ms_iMovingLeftParHash = Animator.StringToHash("isMovingLeft");
		public static int MovingLeft				{ get { return ms_iMovingLeftParHash; } }
        
		private static int ms_iMovingUpParHash = Animator.StringToHash("isMovingUp");
		public static int MovingUp					{ get { return ms_iMovingUpParHash; } }
        
		private static int ms_iMovingDownParHash = Animator.StringToHash("isMovingDown");
		public static int MovingDown				{ get { return ms_iMovingDownParHash; } }
        
		private static int ms_iMoveParHash = Animator.StringToHash("TriggerMove");
		public static int Move						{ get { return ms_iMoveParHash; } }
        
		private static int ms_iIdleParHash = Animator.StringToHash("isIdle");
		public static int Idle						{ get { return ms_iIdleParHash; } }
        
		private static int ms_iDeathParHash = Animator.StringToHash("TriggerDeath");
		public static int Death						{ get { return ms_iDeathParHash; } }
		
		private static int ms_iDeathTypeParHash = Animator.StringToHash("iDeathType");
		public static int DeathType					{ get { return ms_iDeathTypeParHash; } }
		
		private static int ms_iAbilityParHash = Animator.StringToHash("TriggerAbility");
		public static int Ability					{ get { return ms_iAbilityParHash; } }
		
		/// <summary>
		/// The getters only return the cached field, and each field is computed once, when the
		/// class is first used.
		/// </summary>
		private static int ms_iCutsceneTriggerParHash = Animator.StringToHash("CutsceneTriggerAdvance");
		public static int CutsceneTrigger			{ get { return ms_iCutsceneTriggerParHash; } }
	}
}
