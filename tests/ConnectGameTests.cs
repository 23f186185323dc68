/*
 * Plays the ConnectGame scene, where the player and the computer take turns dropping candies into
 * columns. It checks turn order, full columns, four-in-a-line wins and losses. clickFX counts the
 * player moves that were accepted, so a click that leaves the count unchanged was refused. Turns
 * plays whole rounds, so each later step starts on the player's turn.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The computer's moves follow seed 1; the player's columns are chosen for it.
/// </summary>
public class ConnectGameTests
{
    /// <summary>
    /// One turn each per column: the player's candy slides and drops, then the computer's.
    /// </summary>
    private static void Turns(params int[] columns)
    {
        // A short wait comes before the first click. Each round then takes 3.7 s, which the tests
        // rely on being enough for both candies to land.
        Play.Do("wait 0.1");
        foreach (int column in columns)
        {
            Play.Do("click col" + column, "wait 3.7");
        }
    }

    [Fact]
    public void APlayerCandySlidesAndDropsThenTheComputerPlaysAndTheTurnComesBack()
    {
        Play.Start("ConnectGame");
        Play.Do("wait 0.1", "click col2", "wait 0.3");
        Transform candy = Play.Obj("candy_aiurel(Clone)").transform;
        // About 0.3 s after the click, the candy sits over column 2 at x -0.915 and is no longer
        // kinematic, so physics drops it.
        Assert.Equal(-0.915f, candy.position.x, 3);
        Assert.False(candy.GetComponent<Rigidbody2D>().isKinematic);
        // A click on col3 while the candy is still falling is refused, so clickFX stays 1.
        Play.Do("click col3", "wait 1.4");
        Assert.Equal(1, Play.Sounds("clickFX"));
        Assert.Equal(-3.25f, candy.position.y, 2);
        Transform computer = Play.Obj("candy_computer(Clone)").transform;
        // The computer's candy starts at the left edge, and 0.4 s later it sits over its chosen
        // column at x -4.575.
        Assert.Equal(new Vector3(-8.65f, 4.46f, 0f), computer.position);
        Play.Do("wait 0.4");
        Assert.Equal(-4.575f, computer.position.x, 3);
        // A click during the computer's turn is also refused. Only after its candy lands does a
        // col3 click count, raising clickFX to 2.
        Play.Do("click col3", "wait 1.5");
        Assert.Equal(1, Play.Sounds("clickFX"));
        Assert.Equal(-3.25f, computer.position.y, 2);
        Play.Do("click col3");
        Assert.Equal(2, Play.Sounds("clickFX"));
    }

    [Fact]
    public void AFullColumnIsClosedToBothAndAFullGridWithNoFourLoses()
    {
        Play.Start("ConnectGame");
        // After eleven rounds column 3 is full, so the extra click on it is refused and clickFX
        // stays 11.
        Turns(4, 1, 1, 5, 2, 4, 0, 5, 5, 2, 3);
        Play.Do("click col3", "wait 0.4");
        Assert.Equal(11, Play.Sounds("clickFX"));
        Turns(0, 1, 2, 0);
        // Four more rounds fill the grid. The loss is reported 0.2 s later, and badFX is never
        // played.
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.2");
        Assert.Equal(0, Play.Result);
        Assert.Equal(15, Play.Sounds("clickFX"));
        Assert.Equal(0, Play.Sounds("badFX"));
    }

    [Fact]
    public void FourOfThePlayersInAColumnLightUpAndWin()
    {
        Play.Start("ConnectGame");
        Turns(2, 2, 3, 2);
        // The negative effect stays off until the player makes a four.
        Assert.False(Play.Obj("candy_aiurel(Clone)").GetComponent<_2dxFX_Negative>().enabled);
        // The fifth move makes four in column 2. 1.34 s later a player candy lights up, the effect
        // appears and goodFX plays, and the win follows 1 s after that.
        Play.Do("click col2", "wait 1.34");
        Assert.True(Play.Obj("candy_aiurel(Clone)").GetComponent<_2dxFX_Negative>().enabled);
        Assert.NotNull(GameObject.Find("effect(Clone)"));
        Assert.Equal(1, Play.Sounds("goodFX"));
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 1");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void FourOfThePlayersInARowWin()
    {
        Play.Start("ConnectGame");
        Turns(4, 5, 3, 2);
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void FourOfThePlayersInADiagonalWin()
    {
        Play.Start("ConnectGame");
        Turns(2, 5, 2, 2, 4, 1, 3);
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void FourOfTheComputersLose()
    {
        Play.Start("ConnectGame");
        Turns(4, 0, 5, 1);
        // Here the computer completes four. badFX plays and its candy lights up, the loss follows
        // 1 s later, and no effect object is made.
        Play.Do("click col2", "wait 3.2");
        Assert.Equal(1, Play.Sounds("badFX"));
        Assert.True(Play.Obj("candy_computer(Clone)").GetComponent<_2dxFX_Negative>().enabled);
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 1");
        Assert.Equal(0, Play.Result);
        Assert.Null(GameObject.Find("effect(Clone)"));
    }
}
