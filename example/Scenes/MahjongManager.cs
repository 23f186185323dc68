using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Two levels, "levela" with the pieces a0 to a5 and "levelb" with b0 to b3; pieces 2k and
    /// 2k+1 are a pair and the last piece of each level lies under its first. Frame 2k of a
    /// piece's letters is the capital, 2k+1 the small letter of one kind, its clip named by it.
    /// </summary>
    public static void MahjongManager()
    {
        GameObject smiley = Prefab(Obj("smiley"));
        smiley.AddComponent<ParticleSystem>();
        smiley.AddComponent<ParticleSystemCleaner>();
        GameObject reload = Obj("reload", null, 8f, -4f);
        AudioClip[] letters = new AudioClip[26];
        for (int i = 0; i < letters.Length; i++)
        {
            letters[i] = Clip(((char)((i % 2 == 0 ? 'A' : 'a') + i / 2)).ToString(), 0.8f);
        }
        MahjongLogic[] levels = { MahjongLevel("a", 3, smiley, reload, letters), MahjongLevel("b", 2, smiley, reload, letters) };
        MahjongManager game = Script<MahjongManager>();
        game.levels = levels;
        game.lifeHUD = Hearts();
        game.bg = Clip("bg", 30f);
    }

    private static MahjongLogic MahjongLevel(string name, int pairs, GameObject smiley, GameObject reload, AudioClip[] letters)
    {
        MahjongLogic level = Obj("level" + name).AddComponent<MahjongLogic>();
        MahjongPiece[] pieces = new MahjongPiece[pairs * 2];
        for (int i = 0; i < pieces.Length; i++)
        {
            bool under = i == pieces.Length - 1;
            GameObject go = Obj(name + i, level.gameObject, under ? -6f : i * 2f - 6f, under ? -0.3f : 0f);
            pieces[i] = go.AddComponent<MahjongPiece>();
            pieces[i].effect = go.AddComponent<_2dxFX_ColorRGB>();
            pieces[i].effect.enabled = false;
            pieces[i].myCollider = Box(go, 1.6f, 2f, false);
            pieces[i].myCollider.enabled = false;
            pieces[i].character = Sequence(name + i + "letter", 26, go).GetComponent<ObjectSequence>();
        }
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].pair = pieces[i ^ 1];
        }
        pieces[pieces.Length - 1].covering.Add(pieces[0]);
        level.smileyObjectPrefab = smiley;
        level.reloadSoundBtn = reload;
        level.hangok = letters;
        level.goodFX = Clip("goodFX", 1f);
        level.badFX = Clip("badFX", 1f);
        return level;
    }
}
