/*
 * Builds the car game: obstacles under a shared toMove parent, arrows and a progress bar, a bang
 * prefab, the taxi with its trigger box, kinematic body and hit box wired back to the game, and
 * its clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The road carries 26 obstacles in the three right lanes; the left lane is free.
    /// </summary>
    public static void CarGame()
    {
        CarGame game = Script<CarGame>();
        string[] looks = { "cone", "hole", "barrier", "car_yellow", "rock", "car_blue", "puddle", "car_red" };
        float[] lanes = { -1.4f, 2.38f, 6.12f };
        game.toMove = Obj("toMove");
        // The obstacle count comes from the length of the game's own array.
        for (int i = 0; i < game.obstacles.Length; i++)
        {
            // i % 3 cycles the lanes, so obstacles 0, 3, 6… sit at x -1.4, and y grows 5 per
            // obstacle, from 12 up to 137 for the 26th; each has eight frames named by looks.
            game.obstacles[i] = Sequence("obstacle" + i, looks.Length, game.toMove, lanes[i % 3], 12f + i * 5f, looks);
            Box(game.obstacles[i], 1.5f, 1.5f, false);
        }
        game.arrows[0] = Obj("left", null, -8f, -4f);
        game.arrows[1] = Obj("right", null, 8f, -4f);
        // The bar is a child at (0, -4) of a progress object at (9, 0).
        game.bar = Obj("bar", Obj("progress", null, 9f, 0f), 0f, -4f).transform;
        game.bangEffect = Prefab(Obj("bang"));
        game.taxi = Obj("taxi", null, -1.4f, -3f);
        Box(game.taxi, 1.5f, 3f, true);
        Body(game.taxi, true);
        game.taxi.AddComponent<TaxiHitBox>().mainReference = game;
        game.bg = Clip("bg", 30f);
        game.goodEndFX = Clip("goodEndFX", 2f);
        game.badFX = Clip("badFX", 1.2f);
        game.wheelFX = Clip("wheelFX", 0.3f);
    }
}
