/*
 * Tests findThePicture, where a syllable sound plays over three pictures and the player highlights
 * a button and presses check. Helpers read the clips played through the SoundManager and take the
 * syllable number from the last syllable clip's name. Blocks then decides whether a picture frame
 * belongs to that syllable, which lets Button pick a right or a wrong button. Tests cover timing,
 * highlighting, rounds, lives, replay and the delay after a right answer.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class findThePictureTests
{
    /// <summary>
    /// The first frame of each syllable's pictures; the other pictures come from outside its block.
    /// </summary>
    private static readonly int[] Blocks = { 0, 2, 8, 10, 14, 17, 20, 22, 24, 27, 29, 31, 33, 35, 37, 39 };

    private static AudioClip[] Played()
    {
        AudioSource[] sources = GameObject.Find("SoundManager").GetComponents<AudioSource>();
        return sources.Select(s => s.clip).ToArray();
    }

    private static int Count(string prefix)
    {
        return Played().Count(c => c.name.StartsWith(prefix));
    }

    private static AudioClip Syllable()
    {
        return Played().Last(c => c.name.StartsWith("syllable"));
    }

    /// <summary>
    /// The button over the picture of the syllable played, or over one of the others.
    /// </summary>
    private static string Button(bool right)
    {
        // Substring(8) drops the "syllable" prefix, so a clip named syllable3 gives g 3, and
        // frames 10 to 13 count as right because Blocks[3] is 10 and Blocks[4] is 14. g must be at
        // most 14 so that Blocks[g + 1] exists, and First throws if no button fits.
        int g = int.Parse(Syllable().name.Substring(8));
        return "button" + Enumerable.Range(0, 3).First(k =>
            (Play.Frame("picture" + k) >= Blocks[g] && Play.Frame("picture" + k) < Blocks[g + 1]) == right);
    }

    [Fact]
    public void PickingOpensWhenTheSyllableEnds()
    {
        Play.Start("findThePicture");
        Play.Do("wait 0.02");
        Assert.Equal(1, Count("syllable"));
        // A click 0.1 s before the clip ends does nothing, while a click 0.04 s after it ends
        // highlights the button.
        Play.Do(FormattableString.Invariant($"wait {Syllable().length - 0.1f}"), "click button0");
        Assert.False(Play.Obj("highlight0").activeSelf);
        Play.Do("wait 0.14", "click button0");
        Assert.True(Play.Obj("highlight0").activeSelf);
    }

    [Fact]
    public void AButtonHighlightsAndSaysItsWordAndASecondPressTakesItOff()
    {
        Play.Start("findThePicture");
        Play.Do("wait 1.1", "click button1");
        Assert.True(Play.Obj("highlight1").activeSelf);
        // The word clip is named after the picture's frame.
        Assert.Equal("word" + Play.Frame("picture1"), Played().Last().name);
        // Only one highlight shows at a time, and pressing the highlighted button again clears it.
        Play.Do("click button2");
        Assert.False(Play.Obj("highlight1").activeSelf);
        Assert.True(Play.Obj("highlight2").activeSelf);
        Play.Do("click button2");
        Assert.False(Play.Obj("highlight2").activeSelf);
    }

    [Fact]
    public void SevenRightRoundsWin()
    {
        Play.Start("findThePicture");
        for (int round = 1; round <= 7; round++)
        {
            Play.Do("wait 1.1");
            Play.Do("click " + Button(true), "click check");
            // nano shows frame 1 after a right check and frame 2 after a wrong one. The next
            // syllable plays between 1.46 and 1.5 s after the check, and the seventh right check
            // wins.
            Assert.Equal(1u, Play.Frame("nano"));
            Assert.Equal(round, Count("goodFX"));
            Play.Do("wait 1.46");
            Assert.Equal(round, Count("syllable"));
            Play.Do("wait 0.04");
        }
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void AWrongPictureCostsALifeAndTheThirdLoses()
    {
        Play.Start("findThePicture");
        Play.Do("wait 1.1");
        Play.Do("click " + Button(false), "click check");
        Assert.Equal(2u, Play.Frame("nano"));
        Assert.False(Play.Obj("heart2").activeSelf);
        // A second check right after the wrong one leaves heart1 on.
        Play.Do("click check");
        Assert.True(Play.Obj("heart1").activeSelf);
        Play.Do("click " + Button(false), "click " + Button(false), "click check");
        // The game is still on after the second loss and ends with 0 after the third.
        Assert.Equal(-1, Play.Result);
        Play.Do("click " + Button(false), "click " + Button(false), "click check");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void ReplayPlaysTheSyllableAgain()
    {
        Play.Start("findThePicture");
        Play.Do("wait 1.1", "click replay");
        // Replay plays the same syllable clip a second time.
        Assert.Equal(2, Count(Syllable().name));
    }

    [Fact]
    public void PicksDuringTheDelayAfterARightAnswerCountForNothing()
    {
        Play.Start("findThePicture");
        Play.Do("wait 1.1");
        Play.Do("click " + Button(true), "click check");
        // Checks within 1.5 s of a right answer cost no heart and add no goodFX, and after that
        // delay the second syllable plays.
        Play.Do("click " + Button(false), "click check", "click " + Button(true), "click check");
        Assert.True(Play.Obj("heart2").activeSelf);
        Play.Do("wait 1.5");
        Assert.Equal(1, Count("goodFX"));
        Assert.Equal(2, Count("syllable"));
    }
}
