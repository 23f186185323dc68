/*
 * Builds the connect game: six column select zones, a solid floor, and two candy prefabs, one for
 * each side, each with a solid box, a kinematic body and a negative effect, along with its clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Six columns 1.83 apart over a floor; a dropped candy falls and stacks in its column.
    /// </summary>
    public static void ConnectGame()
    {
        ConnectGame game = Script<ConnectGame>();
        for (int i = 0; i < game.selectZone.Length; i++)
        {
            // Spreads the columns evenly about x 0: column 0 at -4.575 and column 5 at 4.575.
            game.selectZone[i] = Obj("col" + i, null, -4.575f + 1.83f * i, 0f);
        }
        Box(Obj("floor", null, 0f, -4.5f), 12f, 1f, false);
        game.playerCandy = ConnectCandy("candy_aiurel");
        game.computerCandy = ConnectCandy("candy_computer");
        game.effect = Prefab(Obj("effect"));
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 2f);
        game.badFX = Clip("badFX", 1f);
        game.clickFX = Clip("clickFX", 0.3f);
    }

    /// <summary>
    /// Both the player's and the computer's candy are built the same way, so the two sides differ
    /// only in name.
    /// </summary>
    private static GameObject ConnectCandy(string name)
    {
        GameObject candy = Prefab(Obj(name));
        Box(candy, 1.5f, 1.5f, false);
        Body(candy, true);
        candy.AddComponent<_2dxFX_Negative>();
        return candy;
    }
}
