/*
 * Builds the findThePicture scene: three pictures with their buttons and highlights, the syllable
 * and word clips, the nano sequence, check and replay buttons, an effect prefab, the hearts and
 * clips.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Three buttons, each over its picture (frames 0 to 38, one per word) with its highlight; the
    /// syllables last 0.6 to 1 s.
    /// </summary>
    public static void findThePicture()
    {
        findThePicture game = Script<findThePicture>();
        for (int i = 0; i < 3; i++)
        {
            // x is -5, 0 and 5 for i 0, 1 and 2; each picture, button and highlight share that
            // point at y 1.
            float x = (i - 1) * 5f;
            game.pictures[i] = Sequence("picture" + i, 39, null, x, 1f);
            game.buttons[i] = Obj("button" + i, null, x, 1f);
            game.hightlight[i] = Obj("highlight" + i, null, x, 1f);
        }
        for (int i = 0; i < game.silabaSound.Length; i++)
        {
            // Lengths cycle 0.6, 0.7, 0.8, 0.9, 1.0 s: syllable 7 gets 0.6 + 0.1 × 2 = 0.8.
            game.silabaSound[i] = Clip("syllable" + i, 0.6f + 0.1f * (i % 5));
        }
        for (int i = 0; i < game.cuvantSound.Length; i++)
        {
            game.cuvantSound[i] = Clip("word" + i, 0.8f);
        }
        game.nano = Sequence("nano", 3, null, -8f, -3f);
        game.checkBtn = Obj("check", null, 7f, -3.5f);
        game.reloadSound = Obj("replay", null, 5f, -3.5f);
        game.effect = Prefab(Obj("effect"));
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 1f);
        game.badFX = Clip("badFX", 1f);
    }
}
