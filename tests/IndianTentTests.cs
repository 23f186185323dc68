/*
 * Plays the IndianTent scene and checks the tent puzzle. Each difficulty opens one of two levels,
 * and each piece's frame names the outline it belongs to. Clicking a piece chooses it, and
 * clicking its outline places it. Open starts a seeded round and finds the first active lvlN.
 * Piece builds the pieceL_I names. Alpha reads a sprite's opacity, which the tests expect at 0 for
 * an empty outline, 1 for a filled one and 0.3 for a chosen piece's sprite.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class IndianTentTests
{
    /// <summary>
    /// Starts the game and returns the open level's number.
    /// </summary>
    private static int Open(int difficulty, int seed = 1)
    {
        Play.Start("IndianTent", difficulty, seed);
        Play.Do("wait 0.1");
        int level = 1;
        while (!Play.Obj("lvl" + level).activeSelf)
        {
            level++;
        }
        return level;
    }

    private static string Piece(int level, int i)
    {
        return "piece" + level + "_" + i;
    }

    private static float Alpha(GameObject go)
    {
        return go.GetComponent<SpriteRenderer>().color.a;
    }

    [Theory]
    [InlineData(0, 1, 6)]
    [InlineData(1, 3, 8)]
    public void TheDifficultyOpensOneOfItsTwoLevels(int difficulty, int first, int pieces)
    {
        HashSet<int> opened = new HashSet<int>();
        for (int seed = 1; seed <= 8; seed++)
        {
            int level = Open(difficulty, seed);
            opened.Add(level);
            GameObject lvl = Play.Obj("lvl" + level);
            // Each level holds two children per piece, so 6 pieces give 12.
            Assert.Equal(pieces * 2, lvl.transform.childCount);
            for (int i = 0; i < pieces; i++)
            {
                // Every piece frame lies in 0..pieces-1. The outlines are the objects named by
                // those plain numbers, and all start fully transparent.
                Assert.InRange(Play.Frame(Piece(level, i)), 0u, (uint)pieces - 1);
                Assert.Equal(0f, Alpha(GameObject.Find(i.ToString())));
            }
        }
        // Eight seeds must open both levels of the difficulty: levels 1 and 2 for easy, 3 and 4
        // for hard.
        Assert.Equal(new HashSet<int> { first, first + 1 }, opened);
    }

    [Theory]
    [InlineData(0, 6)]
    [InlineData(1, 8)]
    public void MatchingEveryPieceToItsOutlineWinsAfterOneAndAHalfSeconds(int difficulty, int pieces)
    {
        int level = Open(difficulty);
        for (int i = 0; i < pieces; i++)
        {
            GameObject piece = Play.Obj(Piece(level, i));
            Play.Do("click " + piece.name);
            Assert.Equal(0.3f, Alpha(piece.GetComponent<ObjectSequence>().CurrentChild), 3);
            // Clicking the outline named by the chosen piece's frame makes that outline opaque and
            // hides the piece.
            Play.Do("click " + Play.Frame(piece.name));
            Assert.Equal(1f, Alpha(GameObject.Find(Play.Frame(piece.name).ToString())));
            Assert.False(piece.activeSelf);
        }
        Play.Do("wait 1.4");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.1");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void AWrongOutlineCostsALifeIsPassedByAndThePieceStaysChosen()
    {
        int level = Open(0);
        string piece = Piece(level, 0);
        // The next frame modulo 6 is never the piece's own, so this outline is always wrong on the
        // six-piece level.
        string wrong = ((Play.Frame(piece) + 1) % 6).ToString();
        // The second click on the same wrong outline costs no second life. Clicking another piece
        // afterwards does not select it: its sprite stays at alpha 1 and piece 0 can still be
        // placed.
        Play.Do("click " + piece, "click " + wrong, "click " + wrong, "click " + Piece(level, 1));
        Assert.False(Play.Obj("heart2").activeSelf);
        Assert.True(Play.Obj("heart1").activeSelf);
        Assert.Equal(0f, Alpha(GameObject.Find(wrong)));
        Assert.Equal(1f, Alpha(Play.Obj(Piece(level, 1)).GetComponent<ObjectSequence>().CurrentChild));
        Play.Do("click " + Play.Frame(piece));
        Assert.False(Play.Obj(piece).activeSelf);
        Assert.True(Play.Obj(Piece(level, 1)).activeSelf);
    }

    [Fact]
    public void TheThirdLostLifeLoses()
    {
        int level = Open(1);
        string piece = Piece(level, 0);
        Play.Do("click " + piece);
        for (uint i = 1; i <= 3; i++)
        {
            Assert.Equal(-1, Play.Result);
            // Offsets 1..3 modulo 8 hit three different wrong outlines, and the third loses.
            Play.Do("click " + (Play.Frame(piece) + i) % 8);
        }
        Assert.Equal(0, Play.Result);
    }
}
