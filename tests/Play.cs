using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a game through the example's scene method and plays it with the example's commands.
/// </summary>
public static class Play
{
    public static void Start(string game, int difficulty = 0, int seed = 1)
    {
        Assert.True(Host.Start(game, difficulty));
        Random.InitState(seed);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    public static int Result { get { return MainGameScript.Result; } }

    public static GameObject Obj(string name)
    {
        return Engine.FindInScene(name);
    }

    public static uint Frame(string name)
    {
        return Obj(name).GetComponent<ObjectSequence>().CurrentChildIndex;
    }

    /// <summary>
    /// How many times the clip has been played through the SoundManager.
    /// </summary>
    public static int Sounds(string clip)
    {
        return GameObject.Find("SoundManager").GetComponents<AudioSource>().Count(s => s.clip.name == clip);
    }
}
