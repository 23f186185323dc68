/*
 * Tests EduUtils parts outside any game: Randomizer draws and rules, paired array shuffles,
 * ObjectSequence frames, LifeHUD, MouseEventSystem events and SoundManager layer volume. Tests
 * that need scene objects call NewScene first, build objects with SceneKit helpers, and end the
 * build before using them.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static SceneKit;

public class EduUtilsTests
{
    private static void NewScene()
    {
        Engine.Reset();
    }

    [Fact]
    public void RandomizerDrawsTheWholeRangeBothEndsIncluded()
    {
        // With bounds 0 and 1, 200 draws must include both values, so the upper bound is part of
        // the range.
        Randomizer rand = new Randomizer(0, 1, false);
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            seen.Add(rand.getRandom());
        }
        Assert.Equal(new[] { 0, 1 }, seen.OrderBy(v => v));
    }

    [Fact]
    public void UniqueDrawsGiveEveryValueOnceBeforeStartingAgain()
    {
        // With default arguments, each round of five draws over 3 to 7 is a permutation of the
        // range, and the next round starts afresh.
        Randomizer rand = new Randomizer(3, 7);
        for (int round = 0; round < 3; round++)
        {
            List<int> drawn = Enumerable.Range(0, 5).Select(i => rand.getRandom()).ToList();
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, drawn.OrderBy(v => v));
        }
        Randomizer twoValues = new Randomizer(0, 1, true);
        // getRandom(false) may repeat a value back to back: among 20 draws, at least one adjacent
        // pair is equal.
        int[] any = Enumerable.Range(0, 20).Select(i => twoValues.getRandom(false)).ToArray();
        Assert.Contains(Enumerable.Range(1, 19), i => any[i] == any[i - 1]);
    }

    [Fact]
    public void SemiRandomNeverRepeatsTheLastValueAndRemembersIt()
    {
        // Over 0 and 1, SemiRandom must alternate because it never repeats the last value. Before
        // each draw, getLastBlock reports that last value.
        Randomizer rand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 1, false);
        int last = rand.getRandom();
        for (int i = 0; i < 50; i++)
        {
            Assert.Equal(last, rand.randomRule.getLastBlock());
            int next = rand.getRandom();
            Assert.NotEqual(last, next);
            last = next;
        }
    }

    [Fact]
    public void RandomizeSameOrderKeepsTwoArraysPaired()
    {
        int[] pictures = Enumerable.Range(0, 10).ToArray();
        string[] buttons = pictures.Select(p => "button" + p).ToArray();
        // randomizeSameOrder runs after randomize and must apply the same order to buttons, so
        // each name still matches its picture. The NotEqual check makes sure the shuffle moved
        // something, or the pairing check would pass trivially.
        ArrayUtils.randomize(ref pictures);
        ArrayUtils.randomizeSameOrder(ref buttons);
        Assert.NotEqual(Enumerable.Range(0, 10), pictures);
        Assert.Equal(pictures.Select(p => "button" + p), buttons);
    }

    [Fact]
    public void ObjectSequenceShowsItsCurrentFrameAlone()
    {
        NewScene();
        ObjectSequence sequence = Sequence("seq", 4).GetComponent<ObjectSequence>();
        Engine.EndBuild();
        // Setting index 2 activates child "2" and deactivates the other three.
        sequence.CurrentChildIndex = 2;
        Assert.Equal("2", sequence.CurrentChild.name);
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => sequence.transform.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void LifeHudCountsDownToZero()
    {
        NewScene();
        LifeHUD hud = Hearts();
        // Starting from three lives, each call returns the lives left. A call at zero returns 0
        // again.
        Assert.Equal(new[] { 2, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => hud.decreaseLifes()));
        // Skip(1) leaves out the HUD's own transform, which GetComponentsInChildren returns first.
        Assert.All(hud.GetComponentsInChildren<Transform>().Skip(1), heart => Assert.False(heart.gameObject.activeSelf));
    }

    [Fact]
    public void MouseEventSystemRaisesClickOnlyOnAClickAndNothingWhileDisabled()
    {
        NewScene();
        GameObject button = Obj("button");
        List<MouseEventType> events = new List<MouseEventType>();
        MouseEventSystem mouse = button.AddComponent<MouseEventSystem>();
        mouse.MouseEvent += (target, type) => events.Add(type);
        Engine.EndBuild();
        Host.Execute("click button");
        // A full click yields DOWN, UP and CLICK, in that order.
        Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.UP, MouseEventType.CLICK }, events);
        // Sending down and up directly adds two events but no CLICK.
        Engine.SendMouse(button, "OnMouseDown");
        Engine.SendMouse(button, "OnMouseUp");
        Assert.Equal(5, events.Count);
        Assert.DoesNotContain(MouseEventType.CLICK, events.Skip(3));
        // While disabled, the component records nothing for a click.
        mouse.enabled = false;
        Host.Execute("click button");
        Assert.Equal(5, events.Count);
    }

    [Fact]
    public void ALayersVolumeReachesItsSounds()
    {
        NewScene();
        Engine.EndBuild();
        SoundManager.reset();
        SoundManager manager = SoundManager.getInstance();
        SoundClip music = manager.addSound(Clip("bg", 10f), "BACKGROUND");
        SoundClip fx = manager.addSound(Clip("fx", 1f), "SFX");
        manager.Play(music);
        manager.Play(fx);
        // Setting the layer volume after play reaches the background source that is already
        // playing. The SFX source keeps a volume of 1.
        manager.getLayerByName("BACKGROUND").Volume = 0.126f;
        AudioSource[] sources = GameObject.Find("SoundManager").GetComponents<AudioSource>();
        Assert.Equal(0.126f, sources.Single(s => s.clip.name == "bg").volume);
        Assert.Equal(1f, sources.Single(s => s.clip.name == "fx").volume);
        // After music is played again, the last source on SoundManager also takes the layer
        // volume.
        manager.Play(music);
        Assert.Equal(0.126f, GameObject.Find("SoundManager").GetComponents<AudioSource>().Last().volume);
    }
}
