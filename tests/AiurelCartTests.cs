/*
 * Drives the AiurelCart scene through scripted steps and checks the cart, camera, progress bar,
 * sounds and game result at set times after the countdown sends its go event. Each test starts the
 * scene fresh, so positions, sound counts and the result begin from the scene's start. The tests
 * treat a Result of -1 as still playing, 0 as lost and 1 as won.
 */
using UnityEngine;
using Xunit;

public class AiurelCartTests
{
    [Fact]
    public void TheCountdownEventStartsTheCartRollingWithTheCameraFollowing()
    {
        Play.Start("AiurelCart");
        Transform cart = Play.Obj("cart").transform;
        Play.Do("wait 1");
        // Before the go event the cart holds still, so one second of waiting leaves it at its
        // start.
        Assert.Equal(0f, cart.position.x);
        Assert.Equal(-2.25f, cart.position.y, 2);
        Play.Do("send countdown TweenEvent go", "wait 1");
        Assert.Equal(12.24f, cart.position.x, 1);
        Assert.Equal(-2.25f, cart.position.y, 2);
        // The camera keeps a lead of 5 along x. Precision 0 means the two x values only need to
        // agree once rounded to whole units.
        Assert.Equal(cart.position.x + 5f, Play.Obj("camera").transform.position.x, 0);
    }

    [Fact]
    public void TheCartJumpsOnlyFromARailAndTheUpDoneEventPlaysTheFall()
    {
        Play.Start("AiurelCart");
        Animator aiurel = Play.Obj("aiurel").GetComponent<Animator>();
        Rigidbody2D body = Play.Obj("cart").GetComponent<Rigidbody2D>();
        Play.Do("send countdown TweenEvent go", "wait 0.5", "mouse");
        Assert.Equal("jumping_up", aiurel.state);
        Assert.True(body.velocity.y > 7f);
        Play.Do("wait 0.2");
        float up = body.velocity.y;
        // Holding Space while the cart is already in the air must not add upward speed, so the
        // vertical speed can only have fallen. jumpFX still counts 2, one for each jump input.
        Play.Do("key Space 0.02");
        Assert.True(body.velocity.y < up);
        Assert.Equal(2, Play.Sounds("jumpFX"));
        Play.Do("send aiurel TweenEvent upDone");
        Assert.Equal("jumping_down", aiurel.state);
    }

    [Fact]
    public void EachBalloonPopsOnceAndRaisesTheBarTheLastToZero()
    {
        Play.Start("AiurelCart");
        Transform bar = Play.Obj("bar").transform;
        Play.Do("send countdown TweenEvent go", "wait 1.5");
        Assert.False(Play.Obj("baloon0").activeSelf);
        Assert.NotNull(GameObject.Find("pop(Clone)"));
        Assert.Equal(1, Play.Sounds("goodFX"));
        // The first balloon lifts the bar to -1, and three balloons in all bring it to 0.
        Assert.Equal(-1f, bar.position.y, 3);
        Play.Do("wait 2.5");
        Assert.Equal(3, Play.Sounds("goodFX"));
        Assert.Equal(0f, bar.position.y, 3);
    }

    [Fact]
    public void FallingIntoTheGapLoses()
    {
        Play.Start("AiurelCart");
        Play.Do("send countdown TweenEvent go", "wait 5.9");
        // At 5.9 s after go the cart has already dropped below -5, but the result is still -1. The
        // loss is only reported within the next 0.3 s.
        Assert.Equal(-1, Play.Result);
        Assert.True(Play.Obj("cart").transform.position.y < -5f);
        Play.Do("wait 0.3");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void JumpingTheGapReachesTheFinishAndWins()
    {
        Play.Start("AiurelCart");
        Play.Do("send countdown TweenEvent go", "wait 4.5", "mouse", "wait 26");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 1");
        Assert.Equal(1, Play.Result);
        // The win is reported about 31.5 s after go, with the cart at or past x 373.24.
        Assert.True(Play.Obj("cart").transform.position.x >= 373.24f);
    }

    [Fact]
    public void ReloadPutsTheCartAndBarBackAndANewCountdownStartsIt()
    {
        Play.Start("AiurelCart");
        Transform cart = Play.Obj("cart").transform;
        Transform bar = Play.Obj("bar").transform;
        Play.Do("send countdown TweenEvent go", "wait 1.5", "click reloadGame", "wait 1");
        Assert.Equal(0f, cart.position.x);
        // Reload puts the bar back at -1.5 and the camera at 5, which is the cart's start x of 0
        // plus the 5 lead.
        Assert.Equal(-1.5f, bar.position.y, 3);
        Assert.Equal(5f, Play.Obj("camera").transform.position.x, 3);
        // The reload makes a new countdown clone, so the go event must go to "countdown(Clone)".
        Play.Do("send countdown(Clone) TweenEvent go", "wait 1");
        Assert.Equal(12.24f, cart.position.x, 1);
        Play.Do("wait 3");
        // goodFX keeps counting across the reload: one pop before it plus three after it makes 4.
        Assert.Equal(4, Play.Sounds("goodFX"));
        Assert.Equal(0f, bar.position.y, 3);
    }
}
