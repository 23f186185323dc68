/*
 * Checks the PawsGame scene: the random looks and rotations of bad paws, camera moves after a good
 * paw, the win after the last background, and lives lost on bad paws. Tests drive the game with
 * Play commands and read objects by name.
 */
using UnityEngine;
using Xunit;

public class PawsGameTests
{
    [Fact]
    public void BadPawsTakeRandomLooksAndTurns()
    {
        Play.Start("PawsGame");
        for (int i = 0; i < 6; i++)
        {
            GameObject paw = Play.Obj("bad" + i);
            // Each bad paw shows a frame from 1 to 5 and a rotation from 10 to 270 degrees, and
            // neighbouring paws must differ in rotation.
            Assert.InRange(paw.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex, 1u, 5u);
            Assert.InRange(paw.transform.eulerAngles.z, 10f, 270f);
            if (i > 0)
            {
                Assert.NotEqual(Play.Obj("bad" + (i - 1)).transform.eulerAngles.z, paw.transform.eulerAngles.z);
            }
        }
    }

    [Fact]
    public void TheGoodPawMovesTheCameraHidesThePreviousSceneAndCountsOnce()
    {
        Play.Start("PawsGame");
        Transform cam = Play.Obj("camera").transform;
        // One second after the click, the camera is midway at x 10.2 with both backgrounds and
        // set1 shown. At 2 s it rests at 20, and background0 and set0 are hidden.
        Play.Do("wait 0.1", "click good0", "wait 1");
        Assert.Equal(10.2f, cam.position.x, 2);
        Assert.True(Play.Obj("background0").activeSelf);
        Assert.True(Play.Obj("background1").activeSelf);
        Assert.True(Play.Obj("set1").activeSelf);
        Play.Do("wait 1");
        Assert.Equal(20f, cam.position.x, 2);
        Assert.False(Play.Obj("background0").activeSelf);
        Assert.False(Play.Obj("set0").activeSelf);
        // A second click on good0 moves the camera no further and shows no background2.
        Play.Do("click good0", "wait 2.1");
        Assert.Equal(20f, cam.position.x, 2);
        Assert.False(Play.Obj("background2").activeSelf);
    }

    [Fact]
    public void TheLastBackgroundWinsTwoSecondsAfterTheCameraArrives()
    {
        Play.Start("PawsGame");
        Play.Do("wait 0.1", "click good0", "wait 2.1", "click good1", "wait 2");
        // Two good paws bring the camera to x 40. The win comes between 1.9 and 2.1 s later, after
        // the vortex appears.
        Assert.Equal(40f, Play.Obj("camera").transform.position.x, 2);
        Play.Do("wait 1.9");
        Assert.Equal(-1, Play.Result);
        Assert.NotNull(GameObject.Find("vortex(Clone)"));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void ABadPawCostsALifeAndTheThirdLoses()
    {
        Play.Start("PawsGame");
        Play.Do("wait 0.1", "click bad0");
        // Each bad click switches off one heart, starting at heart2. A repeated paw still counts,
        // and the third bad click loses at once.
        Assert.False(Play.Obj("heart2").activeSelf);
        Play.Do("click bad3");
        Assert.Equal(-1, Play.Result);
        Play.Do("click bad0");
        Assert.Equal(0, Play.Result);
    }
}
