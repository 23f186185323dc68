using EduUtils.Events;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// The rails' top is at y -3, with a gap from x 60 to 68; three balloons stand before the gap.
    /// At speed 12 the cart reaches the gap 5 s after the countdown, and a jump from x 48 to 61
    /// (the jump flies about 20 units) clears it.
    /// </summary>
    public static void AiurelCart()
    {
        AiurelCart game = Script<AiurelCart>();
        game.speed = 12f;
        game.jumpForce = 400f;
        game.cart = Obj("cart", null, 0f, -2.25f);
        Body(game.cart, false);
        game.wheels = new Collider2D[]
        {
            Box(Obj("wheel0", game.cart, -0.8f, -0.55f), 0.4f, 0.4f, false),
            Box(Obj("wheel1", game.cart, 0.8f, -0.55f), 0.4f, 0.4f, false)
        };
        game.railHolder = Obj("rails");
        Box(Obj("rail0", game.railHolder, 25f, -3.5f), 70f, 1f, false);
        Box(Obj("rail1", game.railHolder, 229f, -3.5f), 322f, 1f, false);
        game.baloonHolder = Obj("baloons");
        for (int i = 0; i < 3; i++)
        {
            GameObject baloon = Obj("baloon" + i, game.baloonHolder, 15f + i * 15f, -2.5f);
            Box(baloon, 1f, 1f, true);
            baloon.AddComponent<ColliderEventSystem>();
        }
        game.aiurelRef = Obj("aiurel", game.cart);
        game.aiurelRef.AddComponent<Animator>();
        game.aiurelRef.AddComponent<TweenCallbackHelper>();
        game.countdownEvent = Obj("countdown").AddComponent<TweenCallbackHelper>();
        game.reloadGame = Obj("reloadGame", null, 8f, 4f);
        game.bar = Obj("bar", null, 9f, -1.5f).transform;
        game.baloonPopEffectPrefab = Prefab(Obj("pop"));
        Obj("camera", null, 5f, 0f).AddComponent<Camera>();
        game.bg = Clip("bg", 30f);
        game.goodFX = Clip("goodFX", 0.5f);
        game.jumpFX = Clip("jumpFX", 0.4f);
    }
}
