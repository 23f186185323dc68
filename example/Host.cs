/*
 * Lists the game builders declared on Scenes, starts one, and then carries out text commands that
 * move the game frame by frame. Start resets the engine, clears the previous result and sets the
 * difficulty, in that order, before the builder runs, then closes the build, so it has to come
 * before any Execute call. Execute turns each command into input changes, messages or printed
 * state, and then runs frames through Run. Run shares MainGameScript.Result with Program's read
 * loop: both stop once it is no longer -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Starts a game on the stand-in engine and carries out the commands that play it.
/// </summary>
public static class Host
{
    /// <summary>
    /// Yields the names lazily, one for each public static method declared on Scenes.
    /// </summary>
    public static IEnumerable<string> Games()
    {
        // DeclaredOnly leaves out object's own static Equals and ReferenceEquals, and Public
        // leaves out private helpers such as ConnectCandy and PipeEnd.
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
        {
            yield return m.Name;
        }
    }

    /// <summary>
    /// Builds the game's scene with the difficulty chosen; false for an unknown game.
    /// </summary>
    public static bool Start(string game, int difficulty)
    {
        // Uses the same flags as Games, so only a listed game name resolves, and the match is
        // case-sensitive; any other name gives null.
        MethodInfo build = typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
        if (build == null)
        {
            return false;
        }
        Engine.Reset();
        MainGameScript.ClearResult();
        DificultyLevel.SelectedDifficulty = difficulty;
        // The builder is static and takes no parameters, so it is invoked with no target and no
        // arguments.
        build.Invoke(null, null);
        Engine.EndBuild();
        return true;
    }

    /// <summary>
    /// Carries out one command: wait, key, mouse, click, send, show or seed.
    /// </summary>
    public static void Execute(string line)
    {
        // Splits on runs of spaces and tabs, so "  key   Space  0.5" gives three words, and a
        // blank line gives none and does nothing.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        GameObject target;
        switch (words[0])
        {
            case "wait":
                Run(Number(words[1]));
                return;
            case "key":
                // The key name must match a KeyCode member exactly; the key stays down for
                // words[2] seconds of frames and is released afterwards.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Input.PressKey(key);
                Run(Number(words[2]));
                Input.ReleaseKey(key);
                return;
            case "mouse":
                // Presses button 0 and runs exactly one frame, because Run(Engine.Step) rounds to
                // 1.
                Input.PressMouseButton(0);
                Run(Engine.Step);
                return;
            case "click":
                // Moves the mouse to the target's screen point when a main camera exists, then
                // sends down, up and up-as-button in that order before running one frame.
                target = Find(words[1], true);
                if (target != null)
                {
                    if (Camera.main != null)
                    {
                        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                    }
                    Engine.SendMouse(target, "OnMouseDown");
                    Engine.SendMouse(target, "OnMouseUp");
                    Engine.SendMouse(target, "OnMouseUpAsButton");
                    Run(Engine.Step);
                }
                return;
            case "send":
                target = Find(words[1], true);
                if (target != null)
                {
                    // The optional fourth word is passed as a string argument; without it the
                    // message gets null.
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    Run(Engine.Step);
                }
                return;
            case "show":
                // Searches the whole scene, so inactive objects can be shown too.
                target = Find(words[1], false);
                if (target != null)
                {
                    Console.WriteLine(Show(target));
                }
                return;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(words[1]));
                return;
        }
        // Reached only by a first word that no case handled.
        Console.WriteLine("Unknown command: " + words[0]);
    }

    /// <summary>
    /// The object's active state, position, current frame and animator state, where it has them.
    /// </summary>
    private static string Show(GameObject target)
    {
        string text = target.name + " active=" + target.activeInHierarchy + " position=" + target.transform.position;
        ObjectSequence sequence = target.GetComponent<ObjectSequence>();
        if (sequence != null)
        {
            text += " frame=" + sequence.CurrentChildIndex;
        }
        Animator animator = target.GetComponent<Animator>();
        if (animator != null)
        {
            text += " state=" + animator.state;
        }
        return text;
    }

    /// <summary>
    /// Runs frames for the seconds given, stopping once the game has a result.
    /// </summary>
    private static void Run(float seconds)
    {
        // Rounds seconds over the step: with a step of 0.02, "wait 1.5" gives 75 frames. The loop
        // checks the result before each frame, so it runs none once the game has one.
        long frames = (long)Math.Round(seconds / Engine.Step);
        for (long i = 0; i < frames && MainGameScript.Result == -1; i++)
        {
            Engine.Frame();
        }
    }

    private static GameObject Find(string name, bool activeOnly)
    {
        // GameObject.Find sees only active objects; Engine.FindInScene is used for the lookup that
        // must also reach inactive ones.
        GameObject found = activeOnly ? GameObject.Find(name) : Engine.FindInScene(name);
        if (found == null)
        {
            Console.WriteLine("No " + (activeOnly ? "active " : "") + "object named " + name);
        }
        return found;
    }

    private static float Number(string text)
    {
        // Invariant culture, so "0.5" parses with a dot whatever the machine's locale is.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
