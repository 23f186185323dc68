/*
 * Builds the tent game: for each of four levels, a parent holding outlines with sprite renderers
 * and matching pieces, whose frames also get sprite renderers. Each level is then hidden, and the
 * effect position, effect prefabs, lives HUD and clips follow.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Four levels, hidden until the game opens one: outlines named 0 to n-1 above, pieces
    /// piece{level}_{i} below, their frames f0 to f{n-1}.
    /// </summary>
    public static void IndianTent()
    {
        IndianTent game = Script<IndianTent>();
        GameObject[][] outlines = { game.bigPartLvl1, game.bigPartLvl2, game.bigPartLvl3, game.bigPartLvl4 };
        GameObject[][] pieces = { game.smallPartLvl1, game.smallPartLvl2, game.smallPartLvl3, game.smallPartLvl4 };
        for (int l = 0; l < 4; l++)
        {
            game.lvls[l] = Obj("lvl" + (l + 1));
            // The piece count per level comes from the game's outline array, and the piece array
            // must be at least as long.
            int n = outlines[l].Length;
            string[] frames = new string[n];
            for (int i = 0; i < n; i++)
            {
                // Frame names are shared by every piece of the level: with n 4 they are f0, f1, f2
                // and f3.
                frames[i] = "f" + i;
            }
            for (int i = 0; i < n; i++)
            {
                // Outline i sits at x -6 + 1.7i, so i 2 lands at -2.6, with its piece straight
                // below it at y -3.
                outlines[l][i] = Obj(i.ToString(), game.lvls[l], -6f + 1.7f * i, 2f);
                outlines[l][i].AddComponent<SpriteRenderer>();
                // Level l's pieces are named from l + 1, so the first level gives piece1_0,
                // piece1_1 and so on.
                pieces[l][i] = Sequence("piece" + (l + 1) + "_" + i, n, game.lvls[l], -6f + 1.7f * i, -3f, frames);
                foreach (Transform frame in pieces[l][i].transform)
                {
                    frame.gameObject.AddComponent<SpriteRenderer>();
                }
            }
            // Hidden only after all its children have been created.
            game.lvls[l].SetActive(false);
        }
        game.effPos = Obj("effPos");
        game.finalEffect = Prefab(Obj("finalEffect"));
        game.clickEffect = Prefab(Obj("clickEffect"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1f);
        game.clickFX = Clip("clickFX", 0.3f);
        game.badFX = Clip("badFX", 1f);
    }
}
