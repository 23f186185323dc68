/*
 * Builds the CangooBelly scene on one SCRIPT object: a camera, a tint object, splash prefabs, the
 * aiurel and kangoo prefabs with solid 2 by 2 boxes, the hearts and three clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Aiurel and the kangoo, each two frames (up, hit), rise from the game's seven holes.
    /// </summary>
    public static void CangooBelly()
    {
        CangooBelly game = Script<CangooBelly>();
        game.cam = Obj("cam").AddComponent<Camera>();
        game.tinta = Obj("tinta");
        // Fills every slot of the game's splash array with its own prefab, named splash0 upwards.
        for (int i = 0; i < game.allSplash.Length; i++)
        {
            game.allSplash[i] = Prefab(Obj("splash" + i));
        }
        game.aiurel = Prefab(Sequence("aiurel", 2));
        Box(game.aiurel, 2f, 2f, false);
        game.kangoo = Prefab(Sequence("kangoo", 2));
        Box(game.kangoo, 2f, 2f, false);
        game.lifeHUD = Hearts();
        // Hearts builds the HUD at the origin, so it is moved to the top left here.
        game.lifeHUD.transform.position = new Vector3(-8f, 4.5f, 0f);
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.badFX = Clip("badFX", 0.5f);
    }
}
