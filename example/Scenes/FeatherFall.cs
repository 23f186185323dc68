/*
 * Builds the FeatherFall scene on one SCRIPT object: a kinematic catcher whose controller is
 * handed both the game and its animator, two arrows, a six-frame feather prefab, an effect prefab,
 * three rows of counters and small feathers, the hearts and four clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The catcher stands at the bottom, y -4.6, where the feathers fall from y 5.8 to -5.8.
    /// Group g's asked kind is main{g}, its count number{g} (frame 0 shows 1), its small
    /// feathers small{g}_0 to small{g}_8.
    /// </summary>
    public static void FeatherFall()
    {
        FeatherFall game = Script<FeatherFall>();
        game.aiurel = Obj("aiurel", null, -1.4f, -4.6f);
        // A trigger box on a kinematic body, so the catcher is moved by code rather than by
        // physics forces.
        Box(game.aiurel, 1.5f, 1.5f, true);
        Body(game.aiurel, true);
        game.animator = Obj("animator", game.aiurel).AddComponent<Animator>();
        AiurelHitBoxAndAnimControler control = game.aiurel.AddComponent<AiurelHitBoxAndAnimControler>();
        control.mainReference = game;
        control.animator = game.animator;
        game.arrows[0] = Obj("left_arrow", null, -8f, -4f);
        game.arrows[1] = Obj("right_arrow", null, 8f, -4f);
        // The feather gets its solid 0.6 box before Prefab, so the box is part of the prefab
        // object.
        game.featherPrefab = Sequence("feather", 6);
        Box(game.featherPrefab, 0.6f, 0.6f, false);
        Prefab(game.featherPrefab);
        game.effectPrefab = Prefab(Obj("effect"));
        // Gathers the three small-feather arrays so the loop can fill them by group index; the
        // loop writes slots 0 to 8 of each.
        GameObject[][] groups = { game.smallFeathers0, game.smallFeathers1, game.smallFeathers2 };
        for (int g = 0; g < 3; g++)
        {
            // Row g sits at y 4.5 - g (4.5, 3.5, 2.5): the counter at x -8, the main feather at -7
            // and the nine small ones from -6 to -2 in steps of 0.5.
            game.numbers[g] = Sequence("number" + g, 9, null, -8f, 4.5f - g);
            game.mainSmallFeathers[g] = Sequence("main" + g, 6, null, -7f, 4.5f - g);
            for (int j = 0; j < 9; j++)
            {
                groups[g][j] = Sequence("small" + g + "_" + j, 6, null, -6f + j * 0.5f, 4.5f - g);
            }
        }
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.goodEndFX = Clip("goodEndFX", 2f);
        game.badFX = Clip("badFX", 0.8f);
    }
}
