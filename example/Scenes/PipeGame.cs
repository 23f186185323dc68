using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// A grid of 3 columns by 2 rows, cell (x, y) named cellXY at (x, y), y 0 the lower row; water
    /// enters cell01 from the left and leaves cell20 on the right. Pieces 0 to 5 join their named
    /// sides (L left, R right, T top, B bottom). Every way down to the lower row needs a BL piece,
    /// which no cell starts on, so a start never joins the ends: cell01 LR, cell11 BL, cell10 TR and
    /// cell20 LR do.
    /// </summary>
    public static void PipeGame()
    {
        PipeGame game = Script<PipeGame>();
        string[] pieces = { "LR", "TB", "LT", "TR", "RB", "BL" };
        game.maxPipes = pieces.Length - 1;
        game.emptySprites = new Sprite[pieces.Length];
        game.fullSprites = new Sprite[pieces.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            game.emptySprites[i] = new Sprite("empty" + pieces[i]);
            game.fullSprites[i] = new Sprite("full" + pieces[i]);
        }
        game.grid = Obj("grid").AddComponent<GridRep>();
        for (int x = 0; x < 3; x++)
        {
            GameObject column = Obj("column" + x, game.grid.gameObject, x, 0f);
            for (int y = 0; y < 2; y++)
            {
                GameObject cell = Sequence("cell" + x + y, pieces.Length, column, 0f, y, pieces);
                foreach (Transform piece in cell.transform)
                {
                    Pipe pipe = piece.gameObject.AddComponent<Pipe>();
                    piece.gameObject.AddComponent<SpriteRenderer>();
                    pipe.colliders = new[] { PipeEnd(piece.gameObject, piece.name[0]), PipeEnd(piece.gameObject, piece.name[1]) };
                }
            }
        }
        game.GridStart = new GridPoint(0, 1);
        game.startCollider = PipeEnd(Obj("start", null, -1f, 1f), 'R');
        game.endCollider = PipeEnd(Obj("end", null, 3f, 0f), 'L');
        GameObject hearts = Obj("hearts", null, 1f, 2f);
        hearts.AddComponent<ParticleSystem>();
        game.hearts = hearts.AddComponent<ParticleSystemCleaner>();
        hearts.SetActive(false);
        game.bg = Clip("bg", 30f);
        game.clickFX = Clip("clickFX", 0.2f);
        game.endFX = Clip("endFX", 1f);
    }

    /// <summary>
    /// A small box at the middle of the cell's side named by L, R, T or B.
    /// </summary>
    private static BoxCollider2D PipeEnd(GameObject go, char side)
    {
        BoxCollider2D end = Box(go, 0.2f, 0.2f, false);
        end.offset = new Vector2(side == 'L' ? -0.5f : side == 'R' ? 0.5f : 0f, side == 'B' ? -0.5f : side == 'T' ? 0.5f : 0f);
        return end;
    }
}
