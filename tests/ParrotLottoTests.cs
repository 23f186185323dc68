/*
 * Plays the ParrotLotto scene through Play's text commands and checks what it shows: the blinking
 * outline on the current upper card, the parrot's animator state, the hearts left and the game
 * result. Helpers look up scene objects by name. Cards chooses lower cards by comparing
 * ObjectSequence frame indices, so no test hard-codes which card is right and each works with
 * whatever layout the seed gives. Every test starts the scene and waits 0.02 s before reading it.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ParrotLottoTests
{
    private static bool Outlined(string card)
    {
        // Reads the outline effect on the child the card's ObjectSequence currently shows, so the
        // blink is checked on the visible frame rather than on the card root.
        GameObject frame = Play.Obj(card).GetComponent<ObjectSequence>().CurrentChild;
        return frame.GetComponent<_2dxFX_Outline>().enabled;
    }

    private static string State()
    {
        return Play.Obj("parrot").GetComponent<Animator>().state;
    }

    private static int Lives()
    {
        // Counts active hearts among heart0 to heart2, so a full set reads 3 and each lost life
        // should switch one off.
        return Enumerable.Range(0, 3).Count(i => Play.Obj("heart" + i).activeSelf);
    }

    /// <summary>
    /// The active lower cards that match the round's upper card (and, hard, carry its number), or
    /// the others.
    /// </summary>
    private static List<string> Cards(int round, bool right, int difficulty)
    {
        List<string> cards = new List<string>();
        for (int k = 0; k < 5; k++)
        {
            // A lower card matches when its frame equals the upper card's frame. On difficulty 0
            // that is enough; otherwise its circle number must also equal the upper card's number
            // frame. For example, down2 on frame 7 under up0 on frame 7 matches on easy even when
            // circleDown2 differs.
            bool match = Play.Frame("down" + k) == Play.Frame("up" + round)
                && (difficulty == 0 || Play.Frame("circleDown" + k) == Play.Frame("numberUpperUp" + round));
            // Inactive cards are skipped, so a card hidden after a right click is not picked.
            // Comparing match with right returns either the matching cards or all the others.
            if (Play.Obj("down" + k).activeSelf && match == right)
            {
                cards.Add("down" + k);
            }
        }
        return cards;
    }

    [Fact]
    public void TheRoundsUpperCardBlinks()
    {
        Play.Start("ParrotLotto");
        Play.Do("wait 0.02");
        // The outline flips every 0.4 s: on at 0.02 s, off at 0.42 s, on again at 0.82 s. During
        // round 0, up1 is never outlined.
        Assert.True(Outlined("up0"));
        Assert.False(Outlined("up1"));
        Play.Do("wait 0.4");
        Assert.False(Outlined("up0"));
        Play.Do("wait 0.4");
        Assert.True(Outlined("up0"));
    }

    [Fact]
    public void EasyTheCardWithTheFrameShowsTheFullCardOfItsBlockAndMovesOn()
    {
        Play.Start("ParrotLotto");
        Play.Do("wait 0.02");
        // Single also asserts that round 0 on easy has exactly one right card.
        string card = Cards(0, true, 0).Single();
        Play.Do("click " + card);
        Assert.Equal("good_papagal", State());
        Assert.False(Play.Obj(card).activeSelf);
        Assert.NotNull(GameObject.Find("effect(Clone)"));
        Play.Do("wait 0.5");
        Assert.True(Play.Obj("full0").activeSelf);
        // The full card's frame is the upper frame divided by 4 with integer division. Upper
        // frames 0 to 3 give full frame 0 and frames 4 to 7 give frame 1, so each block of four
        // upper cards shares one full picture.
        Assert.Equal(Play.Frame("up0") / 4, Play.Frame("full0"));
        Play.Do("wait 1");
        // By 1.5 s after the click the card is back, round 1's upper card blinks and exactly one
        // lower card matches it.
        Assert.True(Play.Obj(card).activeSelf);
        Assert.True(Outlined("up1"));
        Assert.Single(Cards(1, true, 0));
    }

    [Fact]
    public void HardTheCardMustAlsoCarryTheRightNumber()
    {
        Play.Start("ParrotLotto", 1);
        Play.Do("wait 0.02");
        // A near miss is a card whose picture equals up0's. On hard it fails only because of its
        // number.
        string near = Cards(0, false, 1).First(c => Play.Frame(c) == Play.Frame("up0"));
        Play.Do("click " + near);
        Assert.Equal("bad_papagal", State());
        Assert.Equal(2, Lives());
        string card = Cards(0, true, 1).Single();
        Play.Do("click " + card, "wait 0.5");
        Assert.Equal("good_papagal", State());
        // card[4] is the digit in "downK", which names its circleDownK. The number leaves that
        // lower circle and circleUpperDown0 shows the same frame.
        Assert.False(Play.Obj("circleDown" + card[4]).activeSelf);
        Assert.True(Play.Obj("circleUpperDown0").activeSelf);
        Assert.Equal(Play.Frame("numberUpperUp0"), Play.Frame("circleUpperDown0"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void TheFifthRoundWins(int difficulty)
    {
        Play.Start("ParrotLotto", difficulty);
        Play.Do("wait 0.02");
        for (int round = 0; round < 5; round++)
        {
            // Each round waits 1.5 s, the delay the easy test shows before the next round is
            // ready.
            Play.Do("click " + Cards(round, true, difficulty).Single(), "wait 1.5");
        }
        // After the fifth round the result is still -1; one more second makes it 1. A loss reads 0
        // in the next test.
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 1");
        Assert.Equal(1, Play.Result);
    }

    [Theory]
    [InlineData(0, "wait 1.5")]
    [InlineData(1, "wait 1")]
    public void AWrongCardCostsALifeOnceAndTheThirdLoses(int difficulty, string end)
    {
        Play.Start("ParrotLotto", difficulty);
        Play.Do("wait 0.02");
        List<string> wrong = Cards(0, false, difficulty);
        Play.Do("click " + wrong[0]);
        Assert.Equal("bad_papagal", State());
        // backToIdle ends the bad animation. Clicking the same wrong card again leaves the parrot
        // idle and two hearts on, so a wrong card costs a life only once.
        Play.Do("send parrot backToIdle", "click " + wrong[0]);
        Assert.Equal("idle_papagal", State());
        Assert.Equal(2, Lives());
        // Two more distinct wrong cards use up the last lives. The loss result then waits for a
        // delay that depends on difficulty: 1.5 s on easy and 1 s on hard.
        Play.Do("click " + wrong[1], "click " + wrong[2], "wait 0.02");
        Assert.Equal(0, Lives());
        Assert.Equal(-1, Play.Result);
        Play.Do(end);
        Assert.Equal(0, Play.Result);
    }
}
