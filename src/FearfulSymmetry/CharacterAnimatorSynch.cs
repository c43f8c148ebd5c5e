/*
 * Holds a set of animators back until each registered one reports ready, then sets their
 * synchronized flag together. SynchAnimator registers an animator and clears its flag.
 * AnimatorIsReady and RemoveFromSynch update the set and then check whether every remaining entry
 * is ready. When that holds, every animator in the set gets the flag and the set is emptied, so a
 * new round starts from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FearfulSymmetry
{
    public class CharacterAnimatorSynch
    {
        private static int ms_iSynchParHash = Animator.StringToHash("bSynchronized");

        // dictionary of animators and whether they are ready or not, when all the animators are ready,
        // the character synch state will change to all together.
        Dictionary<Animator, bool> m_dicCharacterAnimatorsToSynch = new Dictionary<Animator, bool>();

        public bool IsAnimatorSynchronized(Animator animator)
        {
            return animator.GetBool(ms_iSynchParHash);
        }

        public void SynchAnimator(Animator animator, MonoBehaviour behaviour = null, bool bReadyImmediate = false)
        {
            if(!m_dicCharacterAnimatorsToSynch.ContainsKey(animator))
            {
                m_dicCharacterAnimatorsToSynch.Add(animator, false);
            }
            // Registering an animator that is already in the set resets it to not ready, even if
            // it had already reported ready.
            m_dicCharacterAnimatorsToSynch[animator] = false;
            animator.SetBool(ms_iSynchParHash, false);
            if (bReadyImmediate)
            {
                // A non-null behaviour is required on this path, because the coroutine runs on it.
                behaviour.StartCoroutine(CoroutineMarkReadyAfterAllUpdates(animator));
            }
        }

        public void AnimatorIsReady(Animator animator)
        {
            if (m_dicCharacterAnimatorsToSynch.ContainsKey(animator))
            {
                m_dicCharacterAnimatorsToSynch[animator] = true;
            }
            else
            {
                Debug.LogError("ANIMATORSINCH: trying to desynch the Animator " + animator.name + " but it's not in the list.");
                    
            }
            // The check runs even after the error, so an unknown animator can still complete a
            // round made up of the others.
            CheckForCharacterSynch();
        }

        internal void RemoveFromSynch(Animator animator)
        {
            m_dicCharacterAnimatorsToSynch.Remove(animator);
            CheckForCharacterSynch();
        }

        void CheckForCharacterSynch()
        {
            foreach (bool ready in m_dicCharacterAnimatorsToSynch.Values)
            {
                if (!ready)
                    return;
            }

            foreach (Animator animator in m_dicCharacterAnimatorsToSynch.Keys)
            {
                animator.SetBool(ms_iSynchParHash, true);
            }

            // After release the set is empty, so a later AnimatorIsReady for the same animator
            // without re-registering logs the error.
            m_dicCharacterAnimatorsToSynch.Clear();
        }

        IEnumerator CoroutineMarkReadyAfterAllUpdates(Animator animator)
        {
            // Waiting one frame means animators registered later in the same frame are already in
            // the set before this one's readiness is checked.
            yield return null;
            AnimatorIsReady(animator);
        }
    }
}
