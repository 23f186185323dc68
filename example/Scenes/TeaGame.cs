using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Four cans with their caps below four tea bags on strings, from left to right.
    /// </summary>
    public static void TeaGame()
    {
        TeaGame game = Script<TeaGame>();
        for (int i = 0; i < 4; i++)
        {
            float x = i * 4f - 6f;
            game.cans[i] = Sequence("can" + i, 7, null, x, -3.98f);
            game.caps[i] = Sequence("cap" + i, 7, null, x, -2.88f);
            game.teaBags[i] = Sequence("bag" + i, 8, null, x, 4.88f);
            game.linePoints[i] = Obj("line" + i).AddComponent<LineRenderer>();
            game.linePoints[i].SetPosition(0, new Vector3(x, 5.4f, 0f));
        }
        game.steam = Prefab(Obj("steam"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1f);
        game.badFX = Clip("badFX", 1f);
    }
}
