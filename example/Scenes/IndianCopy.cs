/*
 * Builds the copy game: four panel buttons down the right, each with five items in its row,
 * Aiurel's and the model's four five-frame slots, a white background, an effect position, a done
 * button, effect prefabs, the lives HUD and clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Four panel buttons on the right, each with its five items beside it; Aiurel's slots on the
    /// left, the model's in the middle.
    /// </summary>
    public static void IndianCopy()
    {
        IndianCopy game = Script<IndianCopy>();
        string[] kinds = { "bluza", "pantaloni", "fata", "pana" };
        // Filling items[k][i] writes straight into the game's arrays, so each must hold at least
        // five entries.
        GameObject[][] items = { game.blouseSmall, game.pantsSmall, game.facePaintSmall, game.decorationSmall };
        for (int k = 0; k < 4; k++)
        {
            game.buttons[k] = Obj("btn" + k, null, 8f, 3f - 2f * k);
            Box(game.buttons[k], 1.5f, 1.5f, false);
            for (int i = 0; i < 5; i++)
            {
                // Items sit on their button's row, from x 9.5 to 11.5 in steps of 0.5.
                items[k][i] = Obj(kinds[k] + i, null, 9.5f + i * 0.5f, 3f - 2f * k);
            }
            // Slot k is at y 2 - k, so rows 2, 1, 0 and -1; Aiurel's is at x -5 and the model's at
            // x 0.
            game.Aiurel[k] = Sequence("aiurel" + k, 5, null, -5f, 2f - k);
            game.Indian[k] = Sequence("indian" + k, 5, null, 0f, 2f - k);
        }
        game.whiteBg = Obj("whiteBg", null, 10.5f, 0f);
        game.bigEffPos = Obj("bigEffPos", null, -5f, 0f);
        game.doneBtn = Obj("done", null, 6f, -4.5f);
        game.finalEffect = Prefab(Obj("finalEffect"));
        game.clickEffect = Prefab(Obj("clickEffect"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1.5f);
        game.clickFX = Clip("clickFX", 0.3f);
        game.badFX = Clip("badFX", 1f);
    }
}
