/*
 * Plays the MahjongManager scene and checks the letter-pair game. Six pieces in a level form three
 * pairs, and only uncovered pieces take clicks. A click lights a piece and plays its letter, a
 * matching second piece removes both, and a mismatch costs a life. Clearing level b wins. Letter
 * reads a piece's letter frame, and Lit reads whether its highlight effect is on. Said counts the
 * SoundManager sources playing the clip that MahjongLogic.hangok lists for that letter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MahjongManagerTests
{
    private static uint Letter(string piece)
    {
        return Play.Obj(piece).GetComponent<MahjongPiece>().character.CurrentChildIndex;
    }

    private static bool Lit(string piece)
    {
        return Play.Obj(piece).GetComponent<_2dxFX_ColorRGB>().enabled;
    }

    private static int Said(string piece)
    {
        string letter = Play.Obj("levela").GetComponent<MahjongLogic>().hangok[Letter(piece)].name;
        // Counts AudioSource components on SoundManager whose clip name matches, so each repeat of
        // the letter adds one.
        return GameObject.Find("SoundManager").GetComponents<AudioSource>().Count(s => s.clip.name == letter);
    }

    [Fact]
    public void EachPairGetsTwoLettersOfOneKindAndThePairsDiffer()
    {
        Play.Start("MahjongManager");
        Play.Do("wait 0.1");
        for (int k = 0; k < 3; k++)
        {
            // Pieces 2k and 2k+1 form pair k: their letter frames differ but halve to the same
            // kind, as frames 4 and 5 both give 2.
            Assert.NotEqual(Letter("a" + 2 * k), Letter("a" + (2 * k + 1)));
            Assert.Equal(Letter("a" + 2 * k) / 2, Letter("a" + (2 * k + 1)) / 2);
        }
        Assert.Equal(3, new[] { Letter("a0") / 2, Letter("a2") / 2, Letter("a4") / 2 }.Distinct().Count());
    }

    [Fact]
    public void APairOfTwoPiecesIsOneKeyInEitherOrder()
    {
        Play.Start("MahjongManager");
        MahjongPiece a = Play.Obj("a0").GetComponent<MahjongPiece>();
        MahjongPiece b = Play.Obj("a1").GetComponent<MahjongPiece>();
        // MahjongPair equality ignores order, so three inserts into the set leave a single
        // element.
        Assert.Single(new HashSet<MahjongPair> { new MahjongPair(a, b), new MahjongPair(b, a), new MahjongPair(a, b) });
    }

    [Fact]
    public void OnlyUncoveredPiecesTakeClicksAndCoveredOnesOnceTheirCoverIsGone()
    {
        Play.Start("MahjongManager");
        // a5 starts covered: its click does nothing and its collider is off. Once a0 and a1 are
        // gone and 1.1 s has passed, a5 takes clicks.
        Play.Do("wait 0.1", "click a5");
        Assert.False(Lit("a5"));
        Assert.False(Play.Obj("a5").GetComponent<BoxCollider2D>().enabled);
        Play.Do("click a0", "click a1", "wait 1.1", "click a5");
        Assert.True(Lit("a5"));
        Assert.True(Play.Obj("a5").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void AClickHighlightsAPieceAndSaysItsLetterAndASecondLetsItGo()
    {
        Play.Start("MahjongManager");
        Play.Do("wait 0.1", "click a2");
        Assert.True(Lit("a2"));
        Assert.Equal(1, Said("a2"));
        // A second click on the lit piece lets it go, so the next click starts a new choice with
        // a3 alone lit.
        Play.Do("click a2");
        Assert.False(Lit("a2"));
        Play.Do("click a3");
        Assert.True(Lit("a3"));
        Assert.False(Lit("a2"));
    }

    [Fact]
    public void APairVanishesWithSmileysAndInputWaitsUntilTheyAreDone()
    {
        Play.Start("MahjongManager");
        Play.Do("wait 0.1", "click a2", "click a3");
        Assert.False(Play.Obj("a2").activeSelf);
        Assert.False(Play.Obj("a3").activeSelf);
        Assert.NotNull(GameObject.Find("smiley(Clone)"));
        // While the smiley effects live, clicks are ignored. After 1 s they are gone and a0
        // lights.
        Play.Do("click a0");
        Assert.False(Lit("a0"));
        Play.Do("wait 1");
        Assert.Null(GameObject.Find("smiley(Clone)"));
        Play.Do("click a0");
        Assert.True(Lit("a0"));
    }

    [Fact]
    public void TwoPiecesThatAreNoPairCostALifeAndTheThirdLoses()
    {
        Play.Start("MahjongManager");
        // a0 and a2 belong to different pairs: heart2 goes out and a0 stays, unlit. The mismatches
        // a0+a4 and a2+a4 then take the second and third lives.
        Play.Do("wait 0.1", "click a0", "click a2");
        Assert.False(Play.Obj("heart2").activeSelf);
        Assert.True(Play.Obj("a0").activeSelf);
        Assert.False(Lit("a0"));
        Play.Do("click a0", "click a4");
        Assert.Equal(-1, Play.Result);
        Play.Do("click a2", "click a4");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void TheReloadButtonRepeatsTheLastLetter()
    {
        Play.Start("MahjongManager");
        // Reload before any letter adds no a4 sound. After a4 is clicked, reload plays its letter
        // a second time.
        Play.Do("wait 0.1", "click reload", "click a4");
        Assert.Equal(1, Said("a4"));
        Play.Do("click reload");
        Assert.Equal(2, Said("a4"));
    }

    [Fact]
    public void ALevelsLastPairOpensTheNextAndTheLastLevelsWins()
    {
        Play.Start("MahjongManager");
        // The 1.1 s waits let each pair's effects end. After the last pair, levela stays until
        // another 1.1 s passes, and then levelb opens.
        Play.Do("wait 0.1", "click a0", "click a1", "wait 1.1", "click a2", "click a3", "wait 1.1", "click a4", "click a5");
        Assert.True(Play.Obj("levela").activeSelf);
        Play.Do("wait 1.1");
        Assert.False(Play.Obj("levela").activeSelf);
        Assert.True(Play.Obj("levelb").activeSelf);
        Play.Do("click b0", "click b1", "wait 1.1", "click b2", "click b3");
        Assert.Equal(-1, Play.Result);
        // levelb has two pairs, and the win lands 1.1 s after the last one.
        Play.Do("wait 1.1");
        Assert.Equal(1, Play.Result);
    }
}
