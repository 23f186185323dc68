/*
 * Plays the FlyUp scene and checks the flyer's arc. It dips on the trampoline, launches, and gets
 * pushes from clouds and the trampoline that settle back under a speed cap. Arrow keys steer it
 * between x limits while a bar tracks its height, and a storm cloud opens the parachute and leads
 * to a win. Boost advances time in 0.02 s frames, counting forceFX plays to spot each push, and
 * reads the Rigidbody2D's upward velocity at that frame.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FlyUpTests
{
    /// <summary>
    /// Plays frame by frame until the n-th boost sound, and returns the flyer's speed up.
    /// </summary>
    private static float Boost(int n)
    {
        // The i == 0 term forces at least one frame even when the count is already reached. 300
        // frames cap the search at 6 s.
        for (int i = 0; i < 300 && (i == 0 || Play.Sounds("forceFX") < n); i++)
        {
            Play.Do("wait 0.02");
        }
        return Play.Obj("aiurel").GetComponent<Rigidbody2D>().velocity.y;
    }

    [Fact]
    public void TheFlyerDipsThenLaunches()
    {
        Play.Start("FlyUp");
        GameObject aiurel = Play.Obj("aiurel");
        Play.Do("wait 0.1");
        Assert.True(aiurel.transform.position.y < -4.5f);
        Assert.Equal(0u, aiurel.GetComponent<ObjectSequence>().CurrentChildIndex);
        // During the dip the body is kinematic and shows frame 0. By 0.2 s it shows frame 1 and
        // rises faster than 10.
        Assert.True(aiurel.GetComponent<Rigidbody2D>().isKinematic);
        Play.Do("wait 0.1");
        Assert.Equal(1u, aiurel.GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.True(aiurel.GetComponent<Rigidbody2D>().velocity.y > 10f);
    }

    [Fact]
    public void NorCloudsAndTheTrampolinePushTheFlyerUpToACappedSpeed()
    {
        Play.Start("FlyUp");
        Transform aiurel = Play.Obj("aiurel").transform;
        Assert.True(Boost(1) > 40f);
        // Precision 0 rounds to whole units, so the first push happens around y 1.
        Assert.Equal(1f, aiurel.position.y, 0);
        Play.Do("wait 0.02");
        // One frame after a push, the upward speed is already back at 12 or less.
        Assert.True(Play.Obj("aiurel").GetComponent<Rigidbody2D>().velocity.y <= 12f);
        // 1.7 s of LeftArrow puts the flyer at its left limit before the second push, which the
        // test expects near y -4.2.
        Play.Do("key LeftArrow 1.7");
        Assert.True(Boost(2) > 20f);
        Assert.Equal(-4.2f, aiurel.position.y, 0);
        Play.Do("wait 0.04");
        Assert.True(Play.Obj("aiurel").GetComponent<Rigidbody2D>().velocity.y <= 12f);
    }

    [Fact]
    public void ArrowKeysSteerWithinTheLimitsAndTheBarFollowsTheHeight()
    {
        Play.Start("FlyUp");
        Transform aiurel = Play.Obj("aiurel").transform;
        Transform bar = Play.Obj("bar").transform;
        Play.Do("key LeftArrow 1.7");
        // -7.6 is the left limit, and holding LeftArrow for another 0.3 s leaves it there.
        Assert.Equal(-7.6f, aiurel.position.x, 2);
        // The bar maps height linearly: y -4.11 gives a local y of -4, and every 160 units up adds
        // 4. So y 75.89 gives -2.
        Assert.Equal(-4f + 4f * (aiurel.position.y + 4.11f) / 160f, bar.localPosition.y, 1);
        Play.Do("key LeftArrow 0.3");
        Assert.Equal(-7.6f, aiurel.position.x, 2);
        Play.Do("key RightArrow 0.5");
        // 0.5 s of RightArrow moves the flyer 2.5 units, which is 5 units per second.
        Assert.Equal(-5.1f, aiurel.position.x, 2);
        Assert.Equal(-4f + 4f * (aiurel.position.y + 4.11f) / 160f, bar.localPosition.y, 1);
    }

    [Fact]
    public void TheStormCloudOpensTheParachuteAndWins4Point5SecondsLater()
    {
        Play.Start("FlyUp");
        GameObject parachute = Play.Obj("parachute");
        // Frame-steps until the parachute appears, for at most 6 s.
        for (int i = 0; i < 300 && !parachute.activeSelf; i++)
        {
            Play.Do("wait 0.02");
        }
        GameObject aiurel = Play.Obj("aiurel");
        float y = aiurel.transform.position.y;
        Assert.True(parachute.activeSelf);
        Assert.NotNull(GameObject.Find("rain(Clone)"));
        Assert.Equal(1, Play.Sounds("stormFX"));
        Assert.Equal(0u, aiurel.GetComponent<ObjectSequence>().CurrentChildIndex);
        Play.Do("wait 4.48");
        // Under the parachute the flyer sinks more than 12 units within 4.48 s, and the win lands
        // at 4.5 s.
        Assert.True(aiurel.transform.position.y < y - 12f);
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.02");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void SteeredOffTheTrampolineTheFlyerFallsAndLoses()
    {
        Play.Start("FlyUp");
        Transform aiurel = Play.Obj("aiurel").transform;
        Play.Do("key RightArrow 2");
        // 2 s of RightArrow ends at x 8.6. The result is still open there and becomes a loss
        // within the next 2 s.
        Assert.Equal(8.6f, aiurel.position.x, 2);
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 2");
        Assert.Equal(0, Play.Result);
    }
}
