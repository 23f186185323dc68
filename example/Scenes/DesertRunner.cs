using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// A cactus and a rock, one above the other, come at the runner from x 150 at 5 units a
    /// second and reach it together about 30 s in, after the first desert effect and the next wait.
    /// </summary>
    public static void DesertRunner()
    {
        DesertRunner game = Script<DesertRunner>();
        GameObject aiurel = Obj("aiurel");
        game.upCol = Obj("upCol", aiurel);
        game.downCol = Obj("downCol", aiurel);
        AiurelAnimator animator = aiurel.AddComponent<AiurelAnimator>();
        animator.mainRef = game;
        animator.aiurel = aiurel.AddComponent<Animator>();
        Box(aiurel, 1f, 2f, true);
        Body(aiurel, true);
        GameObject obstacles = Obj("obstacles", null, 150f, 0f);
        Body(obstacles, true).velocity = new Vector2(-5f, 0f);
        Box(Obj("cactus", obstacles, 0f, 0.6f), 1f, 1f, true);
        Box(Obj("rock", obstacles, 0f, -0.6f), 1f, 1f, true);
        GameObject effect = Obj("effect", Obj("desertEffects"));
        effect.AddComponent<ParticleSystem>();
        effect.SetActive(false);
        effect.transform.parent.gameObject.AddComponent<RandomEffectDesert>().effect = effect.GetComponent<ParticleSystem>();
    }
}
