/*
 * Builds the paws game: a camera with an EDUCam, three background and set pairs 20 units apart,
 * good paws that lead on from the first two, two six-frame bad paws per background under one
 * holder, the lives HUD, a vortex prefab and clips.
 */
using EduUtils.Visual;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Three backgrounds 20 units apart, each with its set; good0 and good1 lead on from the first
    /// two, and two bad paws lie on each background.
    /// </summary>
    public static void PawsGame()
    {
        PawsGame game = Script<PawsGame>();
        GameObject cam = Obj("camera");
        // Sets z to -10, so the camera stands in front of objects built at z 0.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        game.myCamera = cam.AddComponent<EDUCam>();
        game.backgrounds = new GameObject[3];
        game.sets = new GameObject[3];
        game.goodPawHolder = Obj("goodPaws");
        GameObject bad = Obj("badPaws");
        for (int i = 0; i < 3; i++)
        {
            game.backgrounds[i] = Obj("background" + i, null, i * 20f, 0f);
            // Only the first background starts active.
            game.backgrounds[i].SetActive(i == 0);
            game.sets[i] = Obj("set" + i, null, i * 20f, 0f);
            // The last background gets no good paw, so good paws stand at x 5 and 25.
            if (i < 2)
            {
                Obj("good" + i, game.goodPawHolder, i * 20f + 5f, -2f);
            }
            // Bad paws are numbered 0 to 5 across backgrounds; those of background i are at x 20i
            // - 5 and 20i + 2.
            Sequence("bad" + (2 * i), 6, bad, i * 20f - 5f, 2f);
            Sequence("bad" + (2 * i + 1), 6, bad, i * 20f + 2f, -3f);
        }
        // Added after the loop, when all six bad paws are already children of the holder.
        game.badPawholder = bad.AddComponent<BadPaws>();
        game.lifeHUD = Hearts();
        game.vortexEffect = Prefab(Obj("vortex"));
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 2f);
        game.clickFX = Clip("clickFX", 0.3f);
        game.badFX = Clip("badFX", 1f);
    }
}
