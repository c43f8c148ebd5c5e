/*
 * On each update of its animator state, folds the one-frame activation and deactivation commands
 * into the persistent On flag. When both commands arrive in the same frame, activation wins.
 */
using UnityEngine;

namespace FearfulSymmetry
{
    public class ActiveStatePrevail : StateMachineBehaviour
    {
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GoInActiveStateOnOppositeCommandsInThisFrame(animator);
        }

        private void GoInActiveStateOnOppositeCommandsInThisFrame(Animator animator)
        {
            //1) process ISSUED COMMANDS
            bool bIssuedActivation = animator.GetBool(TileObstaclesAnimatorParameters.IssuedActivation);
            bool bIssuedDeactivation = animator.GetBool(TileObstaclesAnimatorParameters.IssuedDeactivation);
            bool bIsOn = animator.GetBool(TileObstaclesAnimatorParameters.On);

            //2) Clear all the ISSUED COMMANDS
            animator.SetBool(TileObstaclesAnimatorParameters.IssuedActivation, false);
            animator.SetBool(TileObstaclesAnimatorParameters.IssuedDeactivation, false);

            //3) establish current state
            bool bNewOnState = bIssuedActivation || (!bIssuedDeactivation && bIsOn);
            // Because the commands were cleared above, each one affects only a single update.
            // Cases: activation issued gives true whether or not deactivation was too;
            // deactivation alone gives false; neither keeps the previous On value.
            animator.SetBool(TileObstaclesAnimatorParameters.On, bNewOnState);
        }
    }
}
