/*
 * Plays the CangooBelly scene, where aiurel and kangoo clones rise at fixed holes, and checks rise
 * timing, hits, splashes, lives and the result. Characters are found by clone name and compared
 * with the known hole positions within 0.001. Hits go through Hit, so a character that is already
 * hit is not clicked again. Sound counts serve as the score: goodFX for hits on aiurel and badFX
 * for lost lives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CangooBellyTests
{
    /// <summary>
    /// These are the x positions of the seven holes, and a risen character must stand at one of
    /// them.
    /// </summary>
    private static readonly float[] HoleX = { -7.2f, -2.315268f, 2.604732f, 7.274732f, -4.825268f, -0.2252679f, 4.914732f };

    private static bool Near(float a, params float[] b)
    {
        // Returns true when a lies within 0.001 of any value in b. For example, Near(2.1885f,
        // 2.1885f, -3.065464f) is true. With no values given it is false.
        return b.Any(v => Math.Abs(a - v) < 0.001f);
    }

    /// <summary>
    /// Clicks the first NAME in the scene where it has not been hit yet.
    /// </summary>
    private static void Hit(string name)
    {
        GameObject found = GameObject.Find(name);
        // After a hit the frame becomes 1, as the hit test asserts, so later calls skip that
        // character. Find returns null when no active object has the name, and then nothing is
        // clicked.
        if (found != null && found.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
        {
            Play.Do("click " + name);
        }
    }

    [Fact]
    public void ACharacterRisesAtAHoleAndGoesDownAgain()
    {
        Play.Start("CangooBelly");
        Play.Do("wait 1.2");
        Vector3 up = GameObject.Find("aiurel(Clone)").transform.position;
        // Fully risen, the character stands at one of the hole x values and at one of the two
        // risen heights.
        Assert.True(Near(up.x, HoleX) && Near(up.y, 2.1885f, -3.065464f));
        Play.Do("wait 3.2");
        // After 3.2 s more the clone is gone, and a new one appears within the following 1.8 s.
        Assert.Null(GameObject.Find("aiurel(Clone)"));
        Play.Do("wait 1.8");
        Assert.NotNull(GameObject.Find("aiurel(Clone)"));
    }

    [Fact]
    public void HitsOnAiurelScoreWithASplashQuickenTheRisesAndTheSeventeenthWins()
    {
        Play.Start("CangooBelly");
        Play.Do("wait 1.2", "click aiurel(Clone)");
        GameObject hit = GameObject.Find("aiurel(Clone)");
        // Exactly one of splash0 to splash3 must exist, because Single throws if there are none or
        // several.
        GameObject splash = Enumerable.Range(0, 4).Select(i => GameObject.Find("splash" + i + "(Clone)")).Single(s => s != null);
        Assert.Equal(1u, hit.GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.Equal(hit.transform.position.y + 0.7f, splash.transform.position.y, 3);
        // The shortest time between rises while the score is under 3, 5, 7, 10, and from 10 on.
        float[] gap = { 9f, 9f, 9f, 9f, 9f };
        // This is the time of the first rise, which has already been hit and is in seen, so the
        // next rise is timed from it.
        float last = 1f;
        HashSet<GameObject> seen = new HashSet<GameObject> { hit };
        while (Play.Result == -1 && Time.time < 200f)
        {
            Play.Do("wait 0.02");
            int score = Play.Sounds("goodFX");
            foreach (GameObject up in new[] { GameObject.Find("aiurel(Clone)"), GameObject.Find("kangoo(Clone)") })
            {
                // seen.Add is false for a clone already counted, so each clone is timed once, on
                // the first frame it passes one of these two heights. Both heights lie below the
                // fully risen ones.
                if (up != null && seen.Add(up) && Near(up.transform.position.y, 1.0515f, -4.202464f))
                {
                    // For example, a score of 6 falls in band 2, since 5 ≤ 6 < 7.
                    int band = score < 3 ? 0 : score < 5 ? 1 : score < 7 ? 2 : score < 10 ? 3 : 4;
                    gap[band] = Math.Min(gap[band], Time.time - last);
                    last = Time.time;
                }
            }
            Hit("aiurel(Clone)");
        }
        Assert.Equal(1, Play.Result);
        Assert.Equal(17, Play.Sounds("goodFX"));
        // The rounded shortest gaps shrink from 5 s to 1 s as the score passes 3, 5, 7 and 10.
        Assert.Equal(new[] { 5f, 4f, 3f, 2f, 1f }, gap.Select(g => (float)Math.Round(g)));
    }

    [Fact]
    public void HitsOnTheKangooCostALifeAndTheThirdLoses()
    {
        Play.Start("CangooBelly");
        while (Play.Result == -1 && Time.time < 100f)
        {
            Play.Do("wait 0.02");
            // The test scores three hits on aiurel first, then aims only at kangoo.
            Hit(Play.Sounds("goodFX") < 3 ? "aiurel(Clone)" : "kangoo(Clone)");
            if (Play.Sounds("badFX") == 1)
            {
                // The first lost life hides heart2 while heart1 still shows.
                Assert.False(Play.Obj("heart2").activeSelf);
                Assert.True(Play.Obj("heart1").activeSelf);
            }
        }
        Assert.Equal(0, Play.Result);
        Assert.Equal(2, Play.Sounds("badFX"));
        Assert.False(Play.Obj("heart0").activeSelf);
        GameObject[] left = { GameObject.Find("aiurel(Clone)"), GameObject.Find("kangoo(Clone)") };
        // The scene runs on after die(0) until the host leaves it.
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
        }
        // After the loss no character is replaced: 300 frames later Find still returns the same
        // clones, or the same nulls.
        Assert.Same(left[0], GameObject.Find("aiurel(Clone)"));
        Assert.Same(left[1], GameObject.Find("kangoo(Clone)"));
    }

    [Fact]
    public void ACharacterTakesOneHitOnceRisen()
    {
        Play.Start("CangooBelly");
        Play.Do("wait 1.04", "click aiurel(Clone)");
        Assert.Equal(0, Play.Sounds("goodFX"));
        // At 1.04 s the click does not score because the character is not yet risen. 0.2 s later,
        // two clicks score only once.
        Play.Do("wait 0.2", "click aiurel(Clone)", "click aiurel(Clone)");
        Assert.Equal(1, Play.Sounds("goodFX"));
    }

    [Fact]
    public void TheCursorFollowsTheMouse()
    {
        Play.Start("CangooBelly");
        Play.Do("click heart0");
        // The cursor object tinta takes the position of each clicked heart.
        Assert.Equal(new Vector3(-8f, 4.5f, 0f), Play.Obj("tinta").transform.position);
        Play.Do("click heart2");
        Assert.Equal(new Vector3(-6f, 4.5f, 0f), Play.Obj("tinta").transform.position);
    }
}
