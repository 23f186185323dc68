/*
 * Plays the PalmTrees scene and checks the planting game. A spoken prompt names a column and a
 * tree count, and the palm button toggles planting. Tiles of the named column plant or remove
 * trees, the check button judges the count, and five right rounds win. Clips lists clip names on
 * SoundManager's sources that start with a prefix. SaidLast turns the character after the prefix
 * in the last listed name into a digit. Pick waits out the prompt, turns planting on and returns
 * the zero-based column.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PalmTreesTests
{
    /// <summary>
    /// A column index picks its tile prefix: index 2 gives orange0, orange1 and so on.
    /// </summary>
    private static readonly string[] Colours = { "roz", "verde", "orange", "blue", "red" };

    private static string[] Clips(string prefix)
    {
        return GameObject.Find("SoundManager").GetComponents<AudioSource>().Select(a => a.clip.name).Where(n => n.StartsWith(prefix)).ToArray();
    }

    private static int SaidLast(string prefix)
    {
        // Takes the one character right after the prefix, so a clip named column3 yields 3.
        return Clips(prefix).Last()[prefix.Length] - '0';
    }

    private static bool Outline()
    {
        return Play.Obj("palm").GetComponent<_2dxFX_Outline>().enabled;
    }

    private static int Pick()
    {
        // The 2.6 s wait covers both prompt clips, and the click turns planting on.
        Play.Do("wait 2.6", "click palm");
        // Columns are spoken from 1, so column3 becomes index 2.
        return SaidLast("column") - 1;
    }

    private static int Begin()
    {
        Play.Start("PalmTrees");
        return Pick();
    }

    private static bool Active(string name)
    {
        return Play.Obj(name).activeSelf;
    }

    [Fact]
    public void ThePromptNamesAColumnThenACountAndPickingOpensWhenItEnds()
    {
        Play.Start("PalmTrees");
        // The column clip plays by 1.4 s and the count clip by 1.6 s. A palm click at 2.2 s is
        // ignored, but one at 2.6 s turns planting on.
        Play.Do("wait 1.4");
        Assert.Single(Clips("column"));
        Assert.Empty(Clips("trees"));
        Play.Do("wait 0.2");
        Assert.Single(Clips("trees"));
        Play.Do("wait 0.6", "click palm");
        Assert.False(Outline());
        Play.Do("wait 0.4", "click palm");
        Assert.True(Outline());
    }

    [Fact]
    public void ThePalmButtonTogglesPlanting()
    {
        int c = Begin();
        string tile = "click " + Colours[c] + "0";
        // Clicking palm again turns planting off, and a tile click then plants nothing. Turning it
        // on once more lets the same tile plant.
        Play.Do("click palm", tile);
        Assert.False(Outline() || Active("tree" + c + "0"));
        Play.Do("click palm", tile);
        Assert.True(Outline() && Active("tree" + c + "0"));
    }

    [Fact]
    public void ATileOfTheNamedColumnPlantsATreeAndASecondClickTakesItOut()
    {
        int c = Begin();
        string tile = "click " + Colours[c];
        ObjectSequence number = Play.Obj("number" + c).GetComponent<ObjectSequence>();
        // Trees 0 and 1 are planted and grown to full scale after 0.5 s. The number shows frame 1
        // for two trees, one less than the count.
        Play.Do(tile + "0", tile + "1", "wait 0.5");
        Assert.Equal(1f, Play.Obj("tree" + c + "0").transform.localScale.x);
        Assert.NotNull(GameObject.Find("dust(Clone)"));
        Assert.Equal(1u, number.CurrentChildIndex);
        // Clicking tile 1 again shrinks its tree to 0 and drops the number to frame 0. Removing
        // the last tree hides both the number and the check button.
        Play.Do(tile + "1", "wait 0.5");
        Assert.Equal(0f, Play.Obj("tree" + c + "1").transform.localScale.x);
        Assert.Equal(0u, number.CurrentChildIndex);
        Assert.True(Active("check" + c));
        Play.Do(tile + "0");
        Assert.False(Active("number" + c) || Active("check" + c));
    }

    [Fact]
    public void TheRightCountGoesToAnotherColumnAfterOneAndAHalfSecondsTheFifthWins()
    {
        Play.Start("PalmTrees");
        for (int round = 1; round <= 5; round++)
        {
            int c = Pick();
            // Plants exactly the count just spoken.
            for (int j = 0; j < SaidLast("trees"); j++)
            {
                Play.Do("click " + Colours[c] + j);
            }
            // 1.4 s after a right check, the button is hidden and the next column has not been
            // spoken yet. The round moves on at 1.5 s.
            Play.Do("click check" + c, "wait 1.4");
            Assert.False(Active("check" + c));
            Assert.Equal(round, Clips("column").Length);
            Assert.Equal(-1, Play.Result);
            Play.Do("wait 0.1");
        }
        Assert.Equal(1, Play.Result);
        // The five rounds name five different columns.
        Assert.Equal(5, Clips("column").Distinct().Count());
    }

    [Fact]
    public void AWrongCountCostsALife()
    {
        int c = Begin();
        string tile = "click " + Colours[c];
        // Plants one tree, or two when the count spoken is 1, so the count is always wrong. The
        // first check costs heart2, and checking again unchanged leaves heart1 on.
        Play.Do(tile + "0", SaidLast("trees") == 1 ? tile + "1" : "wait 0", "click check" + c);
        Assert.False(Active("heart2"));
        Play.Do("click check" + c);
        Assert.True(Active("heart1"));
    }

    [Fact]
    public void ATileOfAnotherColumnCostsALifeOnceAndTheThirdLostLifeLoses()
    {
        // Uses the column after the named one, wrapping from 4 to 0.
        string other = "click " + Colours[(Begin() + 1) % 5];
        // Clicking the same wrong tile twice costs one life. Two more wrong tiles take the
        // remaining lives, and the third lost life loses.
        Play.Do(other + "0", other + "0");
        Assert.False(Active("heart2"));
        Assert.True(Active("heart1"));
        Play.Do(other + "1");
        Assert.Equal(-1, Play.Result);
        Play.Do(other + "2");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void ReplayRepeatsThePrompt()
    {
        Play.Start("PalmTrees");
        // Replay restarts the prompt, and the palm click during it is ignored. Each prompt clip
        // then appears twice, and planting opens after the replayed prompt ends.
        Play.Do("wait 2.6", "click replay", "click palm");
        Assert.False(Outline());
        Assert.Equal(Enumerable.Repeat(Clips("column")[0], 2), Clips("column"));
        Play.Do("wait 1.5");
        Assert.Equal(Enumerable.Repeat(Clips("trees")[0], 2), Clips("trees"));
        Play.Do("wait 1", "click palm");
        Assert.True(Outline());
    }
}
