/*
 * Builds the PopcornCatcher scene: a kinematic catcher with a trigger box and a controller tied to
 * the game and its animator, good and bad corn prefabs with solid 0.6 boxes, a row of small corn
 * counters, an end effect prefab, the hearts, arrows and clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The catcher stands at the bottom, y -4.6, where the corns fall from y 6.2 to -6.2.
    /// </summary>
    public static void PopcornCatcher()
    {
        PopcornCatcher game = Script<PopcornCatcher>();
        GameObject aiurel = Obj("aiurel", null, 0f, -4.6f);
        // The Animator sits on the catcher itself, and this same component is handed to the
        // controller below.
        game.aiurel = aiurel.AddComponent<Animator>();
        Box(aiurel, 1.5f, 1.5f, true);
        Body(aiurel, true);
        AiurelAnimControler control = aiurel.AddComponent<AiurelAnimControler>();
        control.mainReference = game;
        control.animator = game.aiurel;
        game.goodCorn = Sequence("Popcorn", 5);
        Box(game.goodCorn, 0.6f, 0.6f, false);
        Prefab(game.goodCorn);
        game.badCorn = Obj("badCorn");
        Box(game.badCorn, 0.6f, 0.6f, false);
        Prefab(game.badCorn);
        GameObject smallCorns = Obj("smallCorns", null, -7f, 4.6f);
        for (int i = 0; i < game.allSmallCorns.Length; i++)
        {
            // Local x 0, 0.6, 1.2 and so on under smallCorns, so the row starts at -7, 4.6 in the
            // scene.
            game.allSmallCorns[i] = Sequence("smallCorn" + i, 5, smallCorns, i * 0.6f, 0f);
        }
        game.endEffect = Prefab(Obj("endEffect"));
        game.lifeHUD = Hearts();
        game.arrows[0] = Obj("left", null, -8f, -4f);
        game.arrows[1] = Obj("right", null, 8f, -4f);
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.goodEndFX = Clip("goodEndFX", 2f);
        game.badFX = Clip("badFX", 0.8f);
    }
}
