using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// What the scene methods build with: plain objects, frames, colliders, bodies, prefabs, clips and
/// the lives HUD. Art is left out: every object is a blank placeholder.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// An ObjectSequence whose frames are children named by their index, or by the names given.
    /// </summary>
    public static GameObject Sequence(string name, int frames, GameObject parent = null, float x = 0f, float y = 0f, string[] frameNames = null)
    {
        GameObject go = Obj(name, parent, x, y);
        for (int i = 0; i < frames; i++)
        {
            Obj(frameNames != null ? frameNames[i] : i.ToString(), go);
        }
        go.AddComponent<ObjectSequence>().CurrentChildIndex = 0;
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody2D Body(GameObject go, bool kinematic)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>
    /// Takes the object out of the scene; the game instantiates it.
    /// </summary>
    public static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip(name, length);
    }

    /// <summary>
    /// The LifeHUD with its three hearts.
    /// </summary>
    public static LifeHUD Hearts()
    {
        GameObject hud = Obj("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Obj("heart" + i, hud, i, 0f);
        }
        return hud.AddComponent<LifeHUD>();
    }

    /// <summary>
    /// The game's object, named SCRIPT.
    /// </summary>
    public static T Script<T>() where T : Component, new()
    {
        return Obj("SCRIPT").AddComponent<T>();
    }
}
