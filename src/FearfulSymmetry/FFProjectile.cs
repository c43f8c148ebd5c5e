namespace FearfulSymmetry
{
	using UnityEngine;

	/// <summary>
	/// A projectile that kills the character it touches.
	/// </summary>
	public class FFProjectile : Projectile
	{
		/// <summary>
		/// Hides Projectile's handler, which is not virtual; the engine calls this one, and the
		/// despawn event still fires for anything touched.
		/// </summary>
		new public void OnTriggerEnter2D(Collider2D collision)
		{
			CharacterActionController character = collision.gameObject.GetComponent<CharacterActionController>();
			if (character != null)
				character.Death(EDeathType.DEATH_NORMAL);

			base.OnTriggerEnter2D(collision);
		}
	}
}
