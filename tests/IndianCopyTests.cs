/*
 * Plays the IndianCopy scene and checks the dress-up copying game. A model wears four clothing
 * frames chosen from a seed. Four panel buttons slide out item panels, and clicking an item
 * dresses aiurel's slot of that kind. Done compares all four slots with the model. Model starts a
 * seeded round and returns the model's frames as a digit string. Dress opens a panel, clicks one
 * item and closes it again. Lives counts the active hearts under LifeHUD.
 */
using UnityEngine;
using Xunit;

public class IndianCopyTests
{
    /// <summary>
    /// Index k is both the panel button btnk and the prefix of its items, which are named prefix
    /// plus frame, for example pantaloni3.
    /// </summary>
    private static readonly string[] Kinds = { "bluza", "pantaloni", "fata", "pana" };

    /// <summary>
    /// Starts the game with the seed and returns the model's four frames.
    /// </summary>
    private static string Model(int seed)
    {
        Play.Start("IndianCopy", 0, seed);
        Play.Do("wait 0.1");
        // Four frames such as 3, 0, 4 and 1 become "3041", which lets two seeds be compared as
        // strings.
        return "" + Play.Frame("indian0") + Play.Frame("indian1") + Play.Frame("indian2") + Play.Frame("indian3");
    }

    private static void Dress(int kind, uint frame)
    {
        // The 0.2 s waits cover the opening and closing slides. Closing matters, because an open
        // panel keeps the other buttons from opening theirs.
        Play.Do("click btn" + kind, "wait 0.2", "click " + Kinds[kind] + frame, "click btn" + kind, "wait 0.2");
    }

    private static int Lives()
    {
        int lives = 0;
        foreach (Transform heart in Play.Obj("LifeHUD").transform)
        {
            lives += heart.gameObject.activeSelf ? 1 : 0;
        }
        return lives;
    }

    [Fact]
    public void TheModelIsDressedAtRandomAndAiurelStartsBare()
    {
        // Seeds 1 and 2 must dress the model differently. The bare-slot checks then run on the
        // seed-2 round, the last one started.
        Assert.NotEqual(Model(1), Model(2));
        for (int k = 0; k < 4; k++)
        {
            Assert.False(Play.Obj("aiurel" + k).activeSelf);
        }
    }

    [Fact]
    public void APanelButtonSlidesItsPanelOutAndLocksTheOthersUntilItCloses()
    {
        Play.Start("IndianCopy");
        Play.Do("wait 0.1", "click btn0", "wait 0.2");
        // Open, btn0 sits at 5.351, its items 1.5 further right, and the background 2.5 further
        // right.
        Assert.Equal(5.351f, Play.Obj("btn0").transform.position.x, 3);
        Assert.Equal(6.851f, Play.Obj("bluza0").transform.position.x, 3);
        Assert.Equal(7.851f, Play.Obj("whiteBg").transform.position.x, 3);
        // Clicked while panel 0 is open, btn1 stays at 8 and its items stay shut at 9.5.
        Play.Do("click btn1", "wait 0.2");
        Assert.Equal(8f, Play.Obj("btn1").transform.position.x, 3);
        Assert.Equal(9.5f, Play.Obj("pantaloni0").transform.position.x, 3);
        // After panel 0 closes, btn1 opens: btn0 is back at 8 and pantaloni0 reaches the same
        // 6.851 that bluza0 did.
        Play.Do("click btn0", "wait 0.2", "click btn1", "wait 0.2");
        Assert.Equal(8f, Play.Obj("btn0").transform.position.x, 3);
        Assert.Equal(6.851f, Play.Obj("pantaloni0").transform.position.x, 3);
    }

    [Fact]
    public void AnItemDressesAiurelsSlotOfItsKindInItsFrame()
    {
        Play.Start("IndianCopy");
        Play.Do("wait 0.1");
        for (int k = 0; k < 4; k++)
        {
            // Slot k gets frame 4 - k, so each slot shows a different frame.
            Dress(k, (uint)(4 - k));
            Assert.True(Play.Obj("aiurel" + k).activeSelf);
            Assert.Equal((uint)(4 - k), Play.Frame("aiurel" + k));
        }
        Assert.NotNull(GameObject.Find("clickEffect(Clone)"));
    }

    [Fact]
    public void DoneWithAllFourSlotsLikeTheModelWinsAfterOneAndAHalfSeconds()
    {
        Model(1);
        for (int k = 0; k < 4; k++)
        {
            Dress(k, Play.Frame("indian" + k));
        }
        Play.Do("click done", "wait 1.4");
        Assert.Equal(-1, Play.Result);
        // finalEffect appears at bigEffPos before the result, and the win lands at 1.5 s.
        Assert.Equal(Play.Obj("bigEffPos").transform.position, GameObject.Find("finalEffect(Clone)").transform.position);
        Play.Do("wait 0.1");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void DoneWithADifferenceCostsALifeAndTheThirdLoses()
    {
        Model(1);
        for (uint i = 1; i <= 3; i++)
        {
            Assert.Equal(-1, Play.Result);
            // Adding 1..3 modulo 5 always moves away from the model's frame: a model frame of 4
            // with i 1 gives 0. Each done then costs one life.
            Dress(0, (Play.Frame("indian0") + i) % 5);
            Play.Do("click done");
            Assert.Equal(3 - (int)i, Lives());
        }
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void DoneCountsOncePerChange()
    {
        Model(1);
        // Done with aiurel unchanged costs nothing. After one change, any number of done clicks
        // cost a single life, and a further change makes done count again.
        Play.Do("click done");
        Assert.Equal(3, Lives());
        Dress(0, (Play.Frame("indian0") + 1) % 5);
        Play.Do("click done", "click done", "wait 0.5", "click done");
        Assert.Equal(2, Lives());
        Dress(1, (Play.Frame("indian1") + 1) % 5);
        Play.Do("click done");
        Assert.Equal(1, Lives());
    }
}
