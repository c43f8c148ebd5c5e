/*
 * Specializes GenericPool for FFProjectile as a serializable class that Unity can store in fields.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	
	[System.Serializable]
	public class FFProjectilePool : GenericPool<FFProjectile>
	{

	}
}
