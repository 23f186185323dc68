/*
 * Plays the DesertRunner scene and checks the animator, colliders, click state, the loss and the
 * timing of the desert effect. It sends the runner's animation events by name. Until polls in
 * small steps so the tests can measure when something starts.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DesertRunnerTests
{
    /// <summary>
    /// Plays frame by frame until the condition holds, and returns the game time then.
    /// </summary>
    private static float Until(Func<bool> condition)
    {
        // Runs at most 600 steps of 0.02 s, which is 12 s of game time. The assertion then fails
        // if the condition never held.
        for (int i = 0; i < 600 && !condition(); i++)
        {
            Play.Do("wait 0.02");
        }
        Assert.True(condition());
        return Time.time;
    }

    [Fact]
    public void TheAnimationEventsHoldDropAndGetTheRunnerBackToRunning()
    {
        Play.Start("DesertRunner");
        GameObject aiurel = Play.Obj("aiurel");
        Animator animator = aiurel.GetComponent<Animator>();
        Play.Do("send aiurel delayJumpAnim", "wait 0.96");
        // The jump event pauses the animator for about one second, then resumes it in the falling
        // state.
        Assert.False(animator.enabled);
        Play.Do("wait 0.02");
        Assert.True(animator.enabled);
        Assert.Equal("aiurel_jumping_down", animator.state);
        Play.Do("wait 0.3");
        // 0.3 s later the runner is back at y -1.3.
        Assert.Equal(-1.3f, aiurel.transform.position.y, 3);
        Play.Do("send aiurel delaySlideAnim", "wait 0.96");
        Assert.False(animator.enabled);
        Play.Do("wait 0.02");
        Assert.Equal("aiurel_pe_fund_up", animator.state);
        Play.Do("send aiurel backToRun");
        Assert.Equal("aiurel_running", animator.state);
        // backToRun restores the running state, shows the upper collider, hides the lower one and
        // allows clicks again.
        Assert.True(Play.Obj("upCol").activeSelf);
        Assert.False(Play.Obj("downCol").activeSelf);
        Assert.True(Play.Obj("SCRIPT").GetComponent<DesertRunner>().canClick);
    }

    [Fact]
    public void TheFirstObstacleContactLosesAndASecondDoesNothing()
    {
        Play.Start("DesertRunner");
        // Console output is captured so the loss messages can be counted. finally restores the
        // console even if an assertion inside fails.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // The first obstacle contact falls between 29.7 s and 29.9 s.
            Play.Do("wait 29.7");
            Assert.Equal(-1, Play.Result);
            Play.Do("wait 0.2");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(0, Play.Result);
        Assert.False(Play.Obj("SCRIPT").GetComponent<DesertRunner>().canClick);
        // A single "end game bad" line shows that a later contact did not report the loss again.
        Assert.Single(Regex.Matches(log.ToString(), "end game bad"));
    }

    [Fact]
    public void TheDesertEffectComesAfterARandomWaitDriftsSixSecondsThenWaitsAgain()
    {
        Play.Start("DesertRunner");
        GameObject effect = Play.Obj("effect");
        RandomEffectDesert desert = Play.Obj("desertEffects").GetComponent<RandomEffectDesert>();
        float shown = Until(() => effect.activeSelf);
        // The effect first shows between 5 s and about 10 s after start, with its particles
        // playing.
        Assert.InRange(shown, 5f, 10.1f);
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        Vector3 from = effect.transform.localPosition;
        Play.Do("wait 5.9");
        // The effect stays on and keeps moving for just under 6 s, and it is off at 6 s.
        Assert.True(desert.showingEffect);
        Assert.NotEqual(from, effect.transform.localPosition);
        Play.Do("wait 0.1");
        Assert.False(desert.showingEffect);
        float next = Until(() => desert.showingEffect);
        // The next show comes another 5 s to about 10 s later, counted from the end of the
        // six-second show.
        Assert.InRange(next - shown - 6f, 5f, 10.1f);
    }
}
