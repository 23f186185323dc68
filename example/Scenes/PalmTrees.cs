using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Five columns of five tiles named by colour and row (roz0 to red4), each tile under its tree
    /// (tree00 to tree44), with the column's number above and its check button below. The prompt's
    /// clips name what was drawn: columnC for column C and treesN for N trees, both from 1.
    /// </summary>
    public static void PalmTrees()
    {
        PalmTrees game = Script<PalmTrees>();
        string[] colours = { "roz", "verde", "orange", "blue", "red" };
        GameObject[][] tiles = { game.col0, game.col1, game.col2, game.col3, game.col4 };
        GameObject[][] trees = { game.treeCol0, game.treeCol1, game.treeCol2, game.treeCol3, game.treeCol4 };
        for (int c = 0; c < 5; c++)
        {
            float x = c * 2f - 4f;
            for (int j = 0; j < 5; j++)
            {
                tiles[c][j] = Obj(colours[c] + j, null, x, j - 2f);
                trees[c][j] = Obj("tree" + c + j, null, x, j - 2f);
            }
            game.numbers[c] = Sequence("number" + c, 5, null, x, 3.5f);
            game.checkBtns[c] = Obj("check" + c, null, x, -3.5f);
            game.firstSound[c] = Clip("column" + (c + 1), 1.5f);
            game.secondSound[c] = Clip("trees" + (c + 1), 1f);
        }
        game.soundReplayBtn = Obj("replay", null, -7f, 4f);
        game.palmTreeBtn = Obj("palm", null, -7f, 0f);
        game.palmTreeBtn.AddComponent<_2dxFX_Outline>();
        game.dustEffect = Prefab(Obj("dust"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1f);
        game.clickFX = Clip("clickFX", 0.2f);
        game.badFX = Clip("badFX", 0.5f);
    }
}
