/*
 * Builds the fan game: four drawer buttons, each filling its game array of five drawers, the
 * frame, a white background with a colour effect, three five-frame big pictures at one spot, a
 * done button, effect prefabs and clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The four drawer buttons on the left, their drawers shut behind the frame, the fan on the right.
    /// </summary>
    public static void EvantaiGame()
    {
        EvantaiGame game = Script<EvantaiGame>();
        string[] kinds = { "color", "form", "flower", "snur" };
        // These are the game's own arrays, so filling drawers[i][j] fills them directly; each must
        // already hold at least five entries.
        GameObject[][] drawers = { game.colorSmall, game.formSmall, game.flowerSmall, game.snurSmall };
        for (int i = 0; i < 4; i++)
        {
            // Buttons go down the left at y 3, 1, -1 and -3.
            game.buttons[i] = Obj(kinds[i] + "Btn", null, -8.5f, 3f - 2f * i);
            Box(game.buttons[i], 1.5f, 1.5f, false);
            for (int j = 0; j < 5; j++)
            {
                // Every kind puts its drawer j at the same place, x -10.6 and y from 4 down to -4.
                drawers[i][j] = Obj(kinds[i] + j, null, -10.6f, 4f - 2f * j);
            }
        }
        game.cadru = Obj("cadru", null, -10.6f, 0f);
        game.whiteBg = Obj("whiteBg", null, 3f, 0f);
        game.whiteBg.AddComponent<_2dxFX_Color>();
        game.formBig = Sequence("formBig", 5, null, 3f, 0f);
        game.flowerBig = Sequence("flowerBig", 5, null, 3f, 0f);
        game.snurBig = Sequence("snurBig", 5, null, 3f, 0f);
        game.doneBtn = Obj("done", null, 8f, -4f);
        game.finalEffect = Prefab(Obj("finalEffect"));
        game.clickEffect = Prefab(Obj("clickEffect"));
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 2f);
        game.clickFX = Clip("clickFX", 0.3f);
    }
}
