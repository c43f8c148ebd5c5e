/*
 * An animator state behaviour that attempts a wink once each interval elapses while its state
 * updates, and fires the wink trigger when a random roll succeeds.
 */
using UnityEngine;

public class EyeRandomWink : StateMachineBehaviour
{
    static int m_iWinkParHash = Animator.StringToHash("TriggerWink");
    [Range(0f, 100f), SerializeField]
    private float m_fChancheToWink;

    private float m_fTimePassed = 0;
    [SerializeField]
    private float m_fTimeBeforeNextAttempt = 1;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_fTimePassed += Time.deltaTime;

        if(m_fTimePassed > m_fTimeBeforeNextAttempt)
        {
            m_fTimePassed = 0;
            // The chance is a percentage. With 25, the trigger fires when the draw in [0,100] is
            // 25 or less, which is about one attempt in four.
            if(m_fChancheToWink >= Random.Range(0f,100f))
            {
                animator.SetTrigger(m_iWinkParHash);
            }
        }
        
    }

}
