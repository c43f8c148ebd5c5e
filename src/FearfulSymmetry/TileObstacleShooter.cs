namespace FearfulSymmetry
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// An obstacle that shoots the projectiles of its pool in one direction. Subclasses decide
	/// when to shoot.
	/// </summary>
	public class TileObstacleShooter : TileObstacle
	{
		[SerializeField]
		private FFProjectilePool m_projectilePoolComp;

		[SerializeField]
		private EDirection m_eShootingDirection;

		/// <summary>
		/// In world units per second.
		/// </summary>
		[SerializeField]
		private float m_fProjectileSpeed;

		/// <summary>
		/// The pool hands out the same projectiles again, so each one is given its despawn
		/// listener only the first time.
		/// </summary>
		private List<FFProjectile> m_lProjectilesFreedOnDespawn = new List<FFProjectile>();

		public FFProjectile ShootProjectile()
		{
			FFProjectile projectile = m_projectilePoolComp.Get();
			if (projectile == null)
			{
				Debug.LogWarning("SHOOTER: the pool of the shooter in " + Coord.x + "," + Coord.y + " is empty, nothing is shot.");
				return null;
			}

			projectile.transform.position = gameObject.transform.position;
			projectile.Direction = DirectionToVector(m_eShootingDirection);
			projectile.Speed = m_fProjectileSpeed;

			if (!m_lProjectilesFreedOnDespawn.Contains(projectile))
			{
				projectile.OnSelfDespawn.AddListener((Projectile despawned) => FreeProjectile((FFProjectile)despawned));
				m_lProjectilesFreedOnDespawn.Add(projectile);
			}

			projectile.gameObject.SetActive(true);
			return projectile;
		}

		public void FreeProjectile(FFProjectile projectile)
		{
			m_projectilePoolComp.Free(projectile);
		}

		/// <summary>
		/// DIR_NONE gives no direction, so the projectile stays where it is shot.
		/// </summary>
		private static Vector3 DirectionToVector(EDirection eDirection)
		{
			switch (eDirection)
			{
				case EDirection.DIR_LEFT:
					return Vector3.left;

				case EDirection.DIR_RIGHT:
					return Vector3.right;

				case EDirection.DIR_UP:
					return Vector3.up;

				case EDirection.DIR_DOWN:
					return Vector3.down;

				default:
					return Vector3.zero;
			}
		}
	}
}
