using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The lantern starts at x 0, y -2.75. The lane at x 4 holds bonuses at y 6 and 18 and
    /// obstacles at y 12, 24 and 30; the rest of the sky is free.
    /// </summary>
    public static void LampionGame()
    {
        LampionGame game = Script<LampionGame>();
        game.lampion = Sequence("lampion", 5, null, 0f, -2.75f);
        Box(game.lampion, 1.2f, 1.2f, true);
        Body(game.lampion, true);
        game.lampion.AddComponent<LampionHitBox>();
        game.myCamera = Obj("camera");
        game.myCamera.AddComponent<Camera>();
        game.letterBoxCam = Obj("letterBoxCam");
        game.letterBoxCam.AddComponent<Camera>();
        game.bar = Obj("bar", Obj("progress", null, 9f, 0f), 0f, -3f).transform;
        game.poofEffect = Prefab(Obj("poof"));
        game.lifeHUD = Hearts();
        game.arrows[0] = Obj("left_arrow", null, -8f, -4f);
        game.arrows[1] = Obj("right_arrow", null, 8f, -4f);
        string[] items = { "GlowBlue0", "obstacle0", "GlowBlue1", "obstacle1", "obstacle2" };
        for (int i = 0; i < items.Length; i++)
        {
            Box(Obj(items[i], null, 4f, 6f + i * 6f), 1f, 1f, true);
        }
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.goodEndFX = Clip("goodEndFX", 2f);
        game.badFX = Clip("badFX", 0.8f);
    }
}
