/*
 * A test shooter obstacle that watches a plus-shaped area: the tiles in its column and in its row
 * within the configured sight distance. Stepping onto any of those tiles starts a coroutine that
 * shoots a projectile every second until a step-out stops it. Every projectile shot is kept in a
 * debug list. Context menu entries either shoot once by hand or hand the listed live projectiles
 * back to the base class and empty the list.
 */
using System.Collections;
using System.Collections.Generic;
using TileMap;
using UnityEngine;

namespace FearfulSymmetry.Obstacles
{
    public class TestOrangeSpoutingPlant : TileObstacleShooter
    {
        [SerializeField, Tooltip("The sight distance in tile measure. 0 means that the sight is constrained to the placement tile.")]
        int m_iDistanceOfLineOfSight;

        List<FFProjectile> DEBUGLISTPRJSPAWNED = new List<FFProjectile>();
        override public TileStepEvents[] GetTilesToSubscribeOnStepIn(TileMap.TileMap tileMap)
        {
            List<TileStepEvents> result = new List<TileStepEvents>();

            // Worked example: at (4,2) with distance 1, this covers (4,1), (4,2) and (4,3),
            // skipping any coordinate outside the grid.
            for (int i = Coord.y - m_iDistanceOfLineOfSight; i <= Coord.y + m_iDistanceOfLineOfSight; i++)
            {
                if (tileMap.AreCoordsInsideGrid(Coord.x, i))
                {
                    result.AddRange(tileMap.GetGroupTilesAt(Coord.x, i).FilterAllTypes<TileStepEvents>());
                }
            }

            // The row pass visits the centre tile again, so the placement tile's events appear
            // twice in the result.
            for (int i = Coord.x - m_iDistanceOfLineOfSight; i <= Coord.x + m_iDistanceOfLineOfSight; i++)
            {
                if (tileMap.AreCoordsInsideGrid(i, Coord.y))
                {
                    result.AddRange(tileMap.GetGroupTilesAt(i, Coord.y).FilterAllTypes<TileStepEvents>());
                }
            }

            return result.ToArray();
        }

        override public TileStepEvents[] GetTilesToSubscribeOnStepOut(TileMap.TileMap tileMap)
        {
            return GetTilesToSubscribeOnStepIn(tileMap);
        }

        public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap.TileMap tileMap)
        {
            // Arrival on any tile subscribes nothing.
            return new TileStepEvents[0];
        }

        private void OnValidate()
        {
            // Keeps the distance non-negative, since a negative value would leave both scan loops
            // empty.
            m_iDistanceOfLineOfSight = Mathf.Abs(m_iDistanceOfLineOfSight);
        }

        /// <summary>
        /// Each step-in starts another loop. Two step-ins without a step-out therefore fire two
        /// projectiles a second.
        /// </summary>
        public override void CallbackStepIn(Tile tile, CharacterActionController objReactingTo)
        {
            // The plant itself is passed to the base handler, not the tile that was stepped on.
            base.CallbackStepIn(this, objReactingTo);

            // DEBUG MODE
            StartCoroutine(DEBUG_SHOOT_COROUTINE());
        }

        /// <summary>
        /// StopAllCoroutines ends every coroutine on this component, so all loops started by
        /// earlier step-ins stop at once.
        /// </summary>
        public override void CallbackStepOut(Tile tile, CharacterActionController objReactingTo)
        {
            base.CallbackStepOut(this, objReactingTo);

            // DEBUG MODE
            StopAllCoroutines();
        }

        [ContextMenu("MANUAL SHOOT")]
        public void DEBUG_MANUAL_SHOOT()
        {
            DEBUGLISTPRJSPAWNED.Add(ShootProjectile());
        }

        [ContextMenu("MANUAL RECHARGE")]
        public void DEBUG_MANUAL_RECHARGE()
        {
            // Skips failed shots and projectiles already back in the pool
            foreach (var projectile in DEBUGLISTPRJSPAWNED)
            {
                if (projectile != null && projectile.gameObject.activeSelf)
                    FreeProjectile(projectile);
            }
            DEBUGLISTPRJSPAWNED.Clear();
        }

        IEnumerator DEBUG_SHOOT_COROUTINE()
        {
            while (true)
            {
                DEBUGLISTPRJSPAWNED.Add(ShootProjectile());
                // The loop only ends when coroutines are stopped by a step-out or when the
                // component stops running.
                yield return new WaitForSeconds(1);
            }
        }

    }
}
