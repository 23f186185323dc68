using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The flyer stands on a trampoline that reaches from x -8 to 8, so steering to the right limit
    /// takes it off. Straight above, two nor clouds carry it up to the storm cloud.
    /// </summary>
    public static void FlyUp()
    {
        FlyUp game = Script<FlyUp>();
        game.aiurel = Sequence("aiurel", 2, null, 0f, -4.5f);
        Body(game.aiurel, true);
        game.aiurel.AddComponent<PolygonCollider2D>();
        game.aiurel.AddComponent<CloudHit>().mainReference = game;
        GameObject trampoline = Obj("trambulina", null, 0f, -5f);
        game.trambulina = trampoline.AddComponent<Animator>();
        Box(trampoline, 16f, 0.5f, true);
        trampoline.AddComponent<Trambulin>().animator = game.trambulina;
        game.cam = Obj("cam", null, 0f, 0f);
        game.bar = Obj("bar", Obj("progress", null, 9f, 0f), 0f, -4f).transform;
        game.rain = Prefab(Obj("rain"));
        game.parachute = Obj("parachute");
        game.parachute.SetActive(false);
        game.arrows[0] = Obj("left", null, -8f, -4f);
        game.arrows[1] = Obj("right", null, 8f, -4f);
        Box(Obj("cloud_nor0", null, 0f, 2f), 3f, 1f, true);
        Box(Obj("cloud_nor1", null, 0f, 8f), 3f, 1f, true);
        Box(Obj("storm", null, 0f, 14f), 3f, 1f, true);
        game.bg = Clip("bg", 30f);
        game.forceFX = Clip("forceFX", 0.5f);
        game.stormFX = Clip("stormFX", 2f);
    }
}
