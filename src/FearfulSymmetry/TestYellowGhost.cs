/*
 * A test obstacle that subscribes to arrival events on the tiles at its own coordinate. When a
 * character arrives there, it activates itself after the base handler has run. It also carries a
 * debug coroutine that fades its first child's sprite in and then out.
 */
using System.Collections;
using System.Collections.Generic;
using TileMap;
using UnityEngine;

namespace FearfulSymmetry
{
    public class TestYellowGhost : TileObstacle
    {
        public override TileStepEvents[] GetTilesToSubscribeOnArrival(TileMap.TileMap tileMap)
        {
            return tileMap.GetGroupTilesAt(Coord).FilterAllTypes<TileStepEvents>();
        }

        public override void CallbackArrival(Tile tile, CharacterActionController objReactingTo)
        {
            // The base handler runs before Activate, so whatever the base class does on arrival
            // happens first.
            base.CallbackArrival(tile, objReactingTo);

            Activate();
        }

        //DEBUG
        IEnumerator DEBUG_COROUTINEAlphaANIMATION()
        {
            // At 0.5 alpha per second, after the one-second wait the fade in from 0 takes about
            // two seconds and the fade out another two. Alpha can step slightly past 1 or below 0
            // because the check comes before each increment.
            SpriteRenderer spriteRend = transform.GetChild(0).GetComponent<SpriteRenderer>();
            spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, 0);

            yield return new WaitForSeconds(1);

            //fade in
            while (spriteRend.color.a < 1.0f)
            {
                yield return null;
                spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, spriteRend.color.a + 0.5f * Time.deltaTime);
            }
            //fade out
            while (spriteRend.color.a > 0.0f)
            {
                yield return null;
                spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, spriteRend.color.a - 0.5f * Time.deltaTime);
            }
        }

    }
}
