/*
 * Moves this object to the player's position with x forced to 0, but only when the player rises
 * above the highest y reached so far.
 */
using ColorJump.CoreModules;
using ColorJump.Utilities;
using UnityEngine;
using static ColorJump.CoreModules.Core;

namespace ColorJump.Gameplay.Player
{
    public class FollowPlayerInY : MonoBehaviour
    {
        /// <summary>
        /// Starts at 0, so the object does not follow until the player's y goes above 0.
        /// </summary>
        float lastYPos;

        void LateUpdate()
        {
            if (lastYPos < Core.Player.transform.position.y)
            {
                transform.position = Core.Player.transform.position.SetX(0);
                lastYPos = transform.position.y;
            }
        }
    }
}
