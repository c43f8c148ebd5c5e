/*
 * Checks CharacterAnimatorSynch, which keeps a group of registered animators and reports them as
 * synchronized only while every registered one has reported ready. SynchAnimator puts an animator
 * into the waiting state, or back into it. AnimatorIsReady marks it ready, and
 * IsAnimatorSynchronized reads the group's state. A ready report from an animator that was never
 * registered logs an error and changes nothing, and the immediate-ready option holds the report
 * back until the next frame step.
 */
using System;
using System.IO;
using FearfulSymmetry;
using UnityEngine;
using Xunit;

public class AnimatorSynchTests
{
    /// <summary>
    /// Animators sit on inactive objects by default; the immediate-ready test asks for an active
    /// one, the object whose behaviour is handed to SynchAnimator.
    /// </summary>
    private static Animator NewAnimator(bool bActive = false)
    {
        GameObject go = new GameObject("AnimatorSynchTests character");
        go.SetActive(bActive);
        return go.AddComponent<Animator>();
    }

    [Fact]
    public void TheGroupIsSynchronizedOnlyWhenEveryRegisteredAnimatorIsReady()
    {
        CharacterAnimatorSynch synch = new CharacterAnimatorSynch();
        Animator a = NewAnimator(), b = NewAnimator();
        synch.SynchAnimator(a);
        synch.SynchAnimator(b);

        // With b still waiting, a's ready report on its own leaves both unsynchronized.
        synch.AnimatorIsReady(a);
        Assert.False(synch.IsAnimatorSynchronized(a) || synch.IsAnimatorSynchronized(b));

        // Registering a again after it reported ready puts it back to waiting, so b's report below
        // still leaves the group unsynchronized.
        synch.SynchAnimator(a);
        synch.AnimatorIsReady(b);
        Assert.False(synch.IsAnimatorSynchronized(a) || synch.IsAnimatorSynchronized(b));

        synch.AnimatorIsReady(a);
        Assert.True(synch.IsAnimatorSynchronized(a) && synch.IsAnimatorSynchronized(b));

        // Re-registering one member after the group has synchronized drops it back to waiting
        // until it reports ready again.
        synch.SynchAnimator(a);
        Assert.False(synch.IsAnimatorSynchronized(a));
        synch.AnimatorIsReady(a);
        Assert.True(synch.IsAnimatorSynchronized(a));
    }

    [Fact]
    public void AnUnregisteredAnimatorReportingReadyIsAnErrorAndReleasesNothing()
    {
        CharacterAnimatorSynch synch = new CharacterAnimatorSynch();
        Animator waiting = NewAnimator(), stranger = NewAnimator();
        synch.SynchAnimator(waiting);

        // The error goes to Console.Out, so a StringWriter replaces it, and finally restores the
        // old writer even if the call throws.
        TextWriter previous = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { synch.AnimatorIsReady(stranger); }
        finally { Console.SetOut(previous); }

        Assert.Contains("Error: ANIMATORSINCH: trying to desynch the Animator AnimatorSynchTests character but it's not in the list.", log.ToString());
        // The stray report neither releases the waiting animator nor registers the stranger.
        Assert.False(synch.IsAnimatorSynchronized(waiting) || synch.IsAnimatorSynchronized(stranger));
    }

    [Fact]
    public void ReadyImmediateReportsReadyOneFrameLater()
    {
        CharacterAnimatorSynch synch = new CharacterAnimatorSynch();
        Animator a = NewAnimator(), b = NewAnimator(bActive: true);
        MonoBehaviour behaviour = b.gameObject.AddComponent<MonoBehaviour>();
        synch.SynchAnimator(a);
        // b is registered with bReadyImmediate and needs no AnimatorIsReady call, yet right after
        // a's report nothing is synchronized yet.
        synch.SynchAnimator(b, behaviour, bReadyImmediate: true);
        synch.AnimatorIsReady(a);
        Assert.False(synch.IsAnimatorSynchronized(a) || synch.IsAnimatorSynchronized(b));

        // One frame step delivers b's deferred report and completes the group.
        Host.Step();

        Assert.True(synch.IsAnimatorSynchronized(a) && synch.IsAnimatorSynchronized(b));
        b.gameObject.SetActive(false);
    }
}
