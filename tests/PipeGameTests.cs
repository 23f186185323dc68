/*
 * Drives the PipeGame grid of six cells; each cell is an ObjectSequence of pipe pieces, and a
 * click moves it to the next piece. Tests turn cells to chosen pieces and read the sprite names to
 * see which pieces show full, joined to the start, and which show empty. They also check the end
 * chain's hearts, sound and win. The seed passed to Play.Start fixes the random starting pieces.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PipeGameTests
{
    private static readonly string[] Cells = { "cell00", "cell01", "cell10", "cell11", "cell20", "cell21" };

    private static ObjectSequence Cell(string name)
    {
        return Play.Obj(name).GetComponent<ObjectSequence>();
    }

    private static void Turn(string cell, int piece)
    {
        // Clicks until the index equals piece. piece must be below 6, because indices wrap after 5
        // and a higher value would never be reached.
        while (Cell(cell).CurrentChildIndex != piece)
        {
            Play.Do("click " + cell);
        }
    }

    private static string Look(string cell)
    {
        // Sprite names give the state and the open sides, for example fullLR or emptyTB.
        return Cell(cell).CurrentChild.GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void CellsStartOnRandomPiecesBeforeTheLast()
    {
        uint[][] layouts = new[] { 1, 2 }.Select(seed =>
        {
            Play.Start("PipeGame", 0, seed);
            Play.Do("wait 0.02");
            return Cells.Select(c => Cell(c).CurrentChildIndex).ToArray();
        }).ToArray();
        // The first five cells show five different pieces, every cell starts below 5, and seeds 1
        // and 2 give different layouts.
        Assert.All(layouts, l => Assert.Equal(5, l.Take(5).Distinct().Count()));
        Assert.All(layouts, l => Assert.All(l, piece => Assert.True(piece < 5)));
        Assert.NotEqual(layouts[0], layouts[1]);
    }

    [Fact]
    public void AMouseDownTurnsACellToItsNextPieceWrappingAfterTheLast()
    {
        Play.Start("PipeGame");
        Play.Do("wait 0.02");
        ObjectSequence cell = Cell("cell00");
        uint first = cell.CurrentChildIndex;
        // Clicks from first + 1 up to 6, and i % 6 wraps the last index to 0. For example, first 3
        // takes three clicks that read 4, 5 and 0, and plays clickFX three times, which is 6 -
        // first.
        for (uint i = first + 1; i <= 6; i++)
        {
            Play.Do("click cell00");
            Assert.Equal(i % 6, cell.CurrentChildIndex);
        }
        Assert.Equal(6 - (int)first, Play.Sounds("clickFX"));
    }

    [Fact]
    public void PiecesJoinedToTheStartShowFullTheOthersEmpty()
    {
        Play.Start("PipeGame");
        Play.Do("wait 0.02");
        Turn("cell01", 0);
        Turn("cell11", 1);
        Turn("cell10", 3);
        Assert.Equal(new[] { "fullLR", "emptyTB", "emptyTR" }, new[] { "cell01", "cell11", "cell10" }.Select(Look));
        // Four clicks take cell11 from piece 1 to 5, fullBL, which also joins cell10. One more
        // click wraps it to 0, LR, and cuts cell10 off. Turning cell01 then empties everything
        // after it.
        Play.Do("click cell11", "click cell11", "click cell11", "click cell11");
        Assert.Equal(new[] { "fullLR", "fullBL", "fullTR" }, new[] { "cell01", "cell11", "cell10" }.Select(Look));
        Play.Do("click cell11");
        Assert.Equal(new[] { "fullLR", "fullLR", "emptyTR" }, new[] { "cell01", "cell11", "cell10" }.Select(Look));
        Play.Do("click cell01");
        Assert.Equal(new[] { "emptyTB", "emptyLR" }, new[] { "cell01", "cell11" }.Select(Look));
    }

    [Fact]
    public void ARingBackToTheStartPieceShowsFullAndPlaysOn()
    {
        Play.Start("PipeGame");
        // The water enters cell01 from below, where cell00 meets it.
        Play.Obj("start").transform.position = new Vector3(-0.5f, 0.5f, 0f);
        Play.Do("wait 0.02");
        // These four pieces close a loop back to the start. All of them show full, yet the result
        // stays -1, so a ring does not finish the game.
        Turn("cell01", 4);
        Turn("cell11", 5);
        Turn("cell10", 2);
        Turn("cell00", 3);
        Assert.Equal(new[] { "fullRB", "fullBL", "fullLT", "fullTR" }, new[] { "cell01", "cell11", "cell10", "cell00" }.Select(Look));
        Assert.Equal(-1, Play.Result);
    }

    [Fact]
    public void AChainToTheEndStopsClicksPlaysTheHeartsThenWins()
    {
        Play.Start("PipeGame");
        Play.Do("wait 0.02");
        Turn("cell01", 0);
        Turn("cell11", 5);
        Turn("cell10", 3);
        Turn("cell20", 5);
        // cell20 is set to 5 first, and one click wraps it to 0, completing the chain. The hearts
        // then appear and endFX plays once.
        Assert.False(Play.Obj("hearts").activeSelf);
        Play.Do("click cell20");
        Assert.True(Play.Obj("hearts").activeSelf);
        Assert.Equal(1, Play.Sounds("endFX"));
        uint piece = Cell("cell00").CurrentChildIndex;
        // After the finish a click leaves cell00 unchanged, and the win arrives between 0.9 and
        // 1.1 s later.
        Play.Do("click cell00", "wait 0.9");
        Assert.Equal(piece, Cell("cell00").CurrentChildIndex);
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Result);
    }
}
