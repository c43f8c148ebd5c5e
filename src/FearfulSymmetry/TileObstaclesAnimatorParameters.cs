/*
 * Caches the hashes of obstacle Animator parameter names once, in static initializers, and exposes
 * them as read-only properties. TileObstacle uses IssuedActivation, IssuedDeactivation, Destroy
 * and DestroyType.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using TileMap;
	
	public static class TileObstaclesAnimatorParameters
	{
		/// <summary>
		/// Each string must match the Animator Controller parameter name exactly, since only its
		/// hash is passed to the animator.
		/// </summary>
		private static int ms_iOnParHash = Animator.StringToHash("bOn");
		public static int On					{ get { return ms_iOnParHash;					} }
		
		private static int ms_iIssuedActivationParHash = Animator.StringToHash("bIssuedActivation");
		public static int IssuedActivation		{ get { return ms_iIssuedActivationParHash;		} }
		
		private static int ms_iIssuedDeactivationParHash = Animator.StringToHash("bIssuedDeactivation");
		public static int IssuedDeactivation	{ get { return ms_iIssuedDeactivationParHash;	} }
		
		private static int ms_iDirectionParHash = Animator.StringToHash("iDirection");
		public static int Direction				{ get { return ms_iDirectionParHash;			} }
		
		private static int ms_iDestroyParHash = Animator.StringToHash("TriggerDestroyed");
		public static int Destroy				{ get { return ms_iDestroyParHash;				} }

		/// <summary>
		/// Written with SetInteger in TileObstacle.Destroy, using the EDeathType value cast to int.
		/// </summary>
		private static int ms_iDestroyTypeParHash = Animator.StringToHash("iDestroyType");
		public static int DestroyType			{ get { return ms_iDestroyTypeParHash;			} }
		
		private static int ms_iTurnOnDelaySpeedParHash = Animator.StringToHash("fTurnOnDelaySpeed");
		public static int TurnOnDelaySpeed		{ get { return ms_iTurnOnDelaySpeedParHash;		} }
	}
}
