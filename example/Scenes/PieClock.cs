/*
 * Builds the pie clock game: four ovens, each with its four-frame clock, hour and minute hands, a
 * three-frame pie and a door animator, plus good and burn prefabs, the lives HUD and clips.
 * Clicking is enabled from the start.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Four ovens side by side, each holding its clock, hands, pie and door (door0 to door3).
    /// </summary>
    public static void PieClock()
    {
        PieClock game = Script<PieClock>();
        game.canClick = true;
        for (int i = 0; i < 4; i++)
        {
            // Ovens stand 4 units apart at x -6, -2, 2 and 6.
            game.oven[i] = Obj("oven" + i, null, i * 4f - 6f, 0f);
            game.clocks[i] = Sequence("clock" + i, 4, game.oven[i], 0f, 2f);
            game.hours[i] = Obj("hour" + i, game.oven[i], 0f, 2f);
            game.minutes[i] = Obj("minute" + i, game.oven[i], 0f, 2f);
            // Frame 0 is plain, 1 baked and 2 burnt.
            game.pies[i] = Sequence("pie" + i, 3, game.oven[i], 0f, -1f, new[] { "plain", "baked", "burnt" });
            game.ovenDoors[i] = Obj("door" + i, game.oven[i], 0f, -1f).AddComponent<Animator>();
        }
        game.goodEffect = Prefab(Obj("good"));
        game.burnEffect = Prefab(Obj("burn"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.badFX = Clip("badFX", 0.5f);
    }
}
