/*
 * Drives the EvantaiGame scene through timed waits and clicks, then checks the fan-making screen.
 * Four drawer buttons each slide a drawer out and lock the other buttons. Picks from the drawers
 * tint the fan or show a framed shape, flower or cord. The done button ends the round. Each test
 * restarts the scene with Play.Start, then alternates Play.Do command strings with checks on
 * positions, collider states, sequence frames and Play.Result, which stays -1 until the game
 * reports an outcome.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EvantaiGameTests
{
    /// <summary>
    /// Reads the world x of a named object; the tests compare it to three decimals.
    /// </summary>
    private static float X(string name)
    {
        return Play.Obj(name).transform.position.x;
    }

    /// <summary>
    /// A button counts as locked when its BoxCollider2D is disabled, so a click on it has nothing
    /// to hit.
    /// </summary>
    private static bool Locked(string button)
    {
        return !Play.Obj(button).GetComponent<BoxCollider2D>().enabled;
    }

    [Fact]
    public void ADrawerButtonSlidesItsDrawerOutAndLocksTheOthersUntilItClosesIt()
    {
        Play.Start("EvantaiGame");
        // The 0.1 s wait lets the scene settle before the first click, and 0.3 s covers the
        // drawer's slide.
        Play.Do("wait 0.1", "click formBtn", "wait 0.3");
        Assert.Equal(-5.9f, X("formBtn"), 3);
        // With the form drawer open, its items and its frame all sit at x -8, within 0.001.
        Assert.True(new[] { "form0", "form4", "cadru" }.All(n => System.Math.Abs(X(n) + 8f) < 0.001f));
        Assert.True(Locked("colorBtn") && Locked("flowerBtn") && Locked("snurBtn") && !Locked("formBtn"));
        // colorBtn is locked at this point, so this click must leave color0 at its closed x of
        // -10.6.
        Play.Do("click colorBtn", "wait 0.3");
        Assert.Equal(-10.6f, X("color0"), 3);
        // A second click on formBtn closes its own drawer: items return to -10.6, the button to
        // -8.5, and the others unlock.
        Play.Do("click formBtn", "wait 0.3");
        Assert.Equal(-10.6f, X("form0"), 3);
        Assert.Equal(-8.5f, X("formBtn"), 3);
        Assert.False(Locked("colorBtn") || Locked("flowerBtn") || Locked("snurBtn"));
        Play.Do("click snurBtn", "wait 0.3");
        Assert.Equal(-8f, X("snur2"), 3);
        Assert.True(Locked("colorBtn") && Locked("formBtn") && Locked("flowerBtn"));
    }

    [Fact]
    public void ADrawerOpenedWhileAnotherSlidesShutClosesAgain()
    {
        Play.Start("EvantaiGame");
        // formBtn's drawer has been closing for only 0.04 s when colorBtn is clicked, yet the
        // colour drawer still ends open at -8. A second colorBtn click shuts it and unlocks the
        // rest.
        Play.Do("wait 0.1", "click formBtn", "wait 0.3", "click formBtn", "wait 0.04", "click colorBtn", "wait 0.3");
        Assert.Equal(-8f, X("color0"), 3);
        Play.Do("click colorBtn", "wait 0.3");
        Assert.Equal(-10.6f, X("color0"), 3);
        Assert.False(Locked("formBtn") || Locked("flowerBtn") || Locked("snurBtn"));
    }

    [Fact]
    public void AColourTintsTheFanAndAShapeFlowerOrCordShowsItsFrame()
    {
        Play.Start("EvantaiGame");
        Play.Do("wait 0.1");
        Assert.False(Play.Obj("formBig").activeSelf || Play.Obj("flowerBig").activeSelf || Play.Obj("snurBig").activeSelf);
        Play.Do("click color2", "click form3", "click flower1", "click snur4");
        // The trailing digit of each clicked item picks the frame: color2 gives this tint on
        // whiteBg, and form3, flower1 and snur4 give frames 3, 1 and 4 of the big sequences.
        Assert.Equal(new Color(1f, 196f / 255f, 93f / 255f), Play.Obj("whiteBg").GetComponent<_2dxFX_Color>()._Color);
        Assert.Equal(3u, Play.Obj("formBig").GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.Equal(1u, Play.Obj("flowerBig").GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.Equal(4u, Play.Obj("snurBig").GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.True(Play.Obj("formBig").activeSelf);
        Assert.NotNull(GameObject.Find("clickEffect(Clone)"));
    }

    [Fact]
    public void DoneDoesNothingBeforeAChoiceThenWinsASecondLater()
    {
        Play.Start("EvantaiGame");
        // Done before any choice does nothing: after 2 s there is still no result and no
        // finalEffect.
        Play.Do("wait 0.1", "click done", "wait 2");
        Assert.Equal(-1, Play.Result);
        Assert.Null(GameObject.Find("finalEffect(Clone)"));
        // Once a flower is chosen, done spawns finalEffect within 0.96 s, but the win only lands
        // at 1.0 s.
        Play.Do("click flower0", "click done", "wait 0.96");
        Assert.NotNull(GameObject.Find("finalEffect(Clone)"));
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.04");
        Assert.Equal(1, Play.Result);
    }
}
