using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The five upper half cards (20 frames, a block of four per full card) on the arc where the
    /// game pops its effect, with the full cards over them and their numbers above and below; the
    /// five lower half cards to pick from in a row, each with its number and circle.
    /// </summary>
    public static void ParrotLotto()
    {
        ParrotLotto game = Script<ParrotLotto>();
        GameObject parrot = Obj("parrot", null, -7f, 2f);
        game.parrot = parrot.AddComponent<Animator>();
        parrot.AddComponent<ParrotBehavior>().parrot = game.parrot;
        float[] arcX = { -0.91f, 0.27f, 2.26f, 4.29f, 5.12f };
        float[] arcY = { 0.14f, -1.45f, -2f, -1.17f, 0.41f };
        for (int i = 0; i < 5; i++)
        {
            float x = arcX[i];
            float y = arcY[i];
            game.halfCardUp[i] = Sequence("up" + i, 20, null, x, y);
            foreach (Transform frame in game.halfCardUp[i].transform)
            {
                frame.gameObject.AddComponent<_2dxFX_Outline>();
            }
            game.fullCardUp[i] = Sequence("full" + i, 5, null, x, y);
            game.numbersUpperUp[i] = Sequence("numberUpperUp" + i, 10, null, x, y + 0.6f);
            game.circlesUpperUp[i] = Sequence("circleUpperUp" + i, 10, null, x, y + 0.6f);
            game.numbersUpperDown[i] = Sequence("numberUpperDown" + i, 10, null, x, y - 0.6f);
            game.circlesUpperDown[i] = Sequence("circleUpperDown" + i, 10, null, x, y - 0.6f);
            x = i * 2.5f - 5f;
            game.halfCardDown[i] = Sequence("down" + i, 20, null, x, -3.5f);
            game.numbersDown[i] = Sequence("numberDown" + i, 10, null, x, -4.2f);
            game.circlesDown[i] = Sequence("circleDown" + i, 10, null, x, -4.2f);
        }
        game.effect = Prefab(Obj("effect"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1f);
        game.badFX = Clip("badFX", 1f);
    }
}
