// Stand-in for the Unity engine's components (UnityEngine): camera, animator, sound, renderers,
// particles, 2D colliders and bodies, written for this project. Each keeps in plain fields the
// state the host reads; only the members that the scripts, EduUtils and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera over a 1920 x 1080 screen showing 10 units of height.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 108f;
        public const float ScreenWidth = 1920f;
        public const float ScreenHeight = 1080f;

        /// <summary>
        /// The first enabled camera of the scene's active objects.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - ScreenWidth / 2f) / PixelsPerUnit,
                cam.y + (position.y - ScreenHeight / 2f) / PixelsPerUnit, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) * PixelsPerUnit + ScreenWidth / 2f,
                (position.y - cam.y) * PixelsPerUnit + ScreenHeight / 2f, position.z - cam.z);
        }
    }

    /// <summary>
    /// Keeps the state last played; animation events are sent by the host.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state = "";

        public void Play(string stateName, int layer = -1)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays its clip from Play() for the clip's length, or until Stop() where it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.time < startTime + clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Behaviour
    {
        private readonly List<Vector3> positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index)
            {
                positions.Add(Vector3.zero);
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    /// <summary>
    /// Plays for its duration from its object's activation or from Play().
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && Time.time < startTime + duration; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        internal override void OnActivated()
        {
            Play();
        }
    }

    /// <summary>
    /// An axis-aligned box at the object's position plus the offset.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds
        {
            get { return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0f)); }
        }

        /// <summary>
        /// The body on this object or the nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy && gameObject.InScene; }
        }

        public bool IsTouching(Collider2D other)
        {
            if (!Live || other == null || !other.Live)
            {
                return false;
            }
            Bounds a = bounds;
            a.size = a.size + new Vector3(Physics.ContactSlop * 2f, Physics.ContactSlop * 2f, 0f);
            return a.Intersects(other.bounds);
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public enum ForceMode2D
    {
        Force
    }

    /// <summary>
    /// A body of mass 1: gravity pulls it unless it is kinematic, and its solid colliders do not
    /// sink into other solid colliders from above.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>
        /// The rotation about z in degrees, from -180 to 180.
        /// </summary>
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                return z > 180f ? z - 360f : z;
            }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        /// <summary>
        /// A force acts over one physics step; a kinematic body takes none.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic)
            {
                return;
            }
            velocity = velocity + force * Engine.Step;
        }
    }

    internal static class Physics
    {
        public const float Gravity = -9.81f;
        public const float ContactSlop = 0.01f;

        /// <summary>
        /// The pairs of colliders overlapping after the last step.
        /// </summary>
        internal static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        public static void Step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.Live)
                    {
                        colliders.Add(c);
                    }
                }
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    bodies.Add(body);
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                Move(body, colliders, dt);
            }
            Triggers(colliders);
        }

        private static void Move(Rigidbody2D body, List<Collider2D> colliders, float dt)
        {
            if (!body.isKinematic)
            {
                body.velocity = body.velocity + new Vector2(0f, Gravity * dt);
            }
            if (body.velocity.x == 0f && body.velocity.y == 0f)
            {
                return;
            }
            Vector3 p = body.transform.position;
            body.transform.position = new Vector3(p.x + body.velocity.x * dt, p.y, p.z);
            float dy = body.velocity.y * dt;
            if (dy < 0f && !body.isKinematic)
            {
                foreach (Collider2D own in colliders)
                {
                    if (own.isTrigger || own.attachedRigidbody != body)
                    {
                        continue;
                    }
                    Bounds ob = own.bounds;
                    foreach (Collider2D other in colliders)
                    {
                        if (other.isTrigger || other.attachedRigidbody == body)
                        {
                            continue;
                        }
                        Bounds b = other.bounds;
                        bool overX = ob.min.x < b.max.x && ob.max.x > b.min.x;
                        if (overX && ob.min.y >= b.max.y - ContactSlop && ob.min.y + dy < b.max.y)
                        {
                            dy = Math.Max(dy, b.max.y - ob.min.y);
                        }
                    }
                }
                if (dy > body.velocity.y * dt)
                {
                    body.velocity = new Vector2(body.velocity.x, 0f);
                }
            }
            p = body.transform.position;
            body.transform.position = new Vector3(p.x, p.y + dy, p.z);
        }

        /// <summary>
        /// OnTriggerEnter2D once when two colliders begin to overlap, one a trigger and one of them
        /// on a body.
        /// </summary>
        private static void Triggers(List<Collider2D> colliders)
        {
            HashSet<KeyValuePair<Collider2D, Collider2D>> previous = contacts;
            contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                Rigidbody2D bodyA = a.attachedRigidbody;
                Bounds boundsA = a.bounds;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    Rigidbody2D bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB))
                    {
                        continue;
                    }
                    if (boundsA.Intersects(b.bounds))
                    {
                        KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                        contacts.Add(pair);
                        if (!previous.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in entered)
            {
                if (pair.Key.Live && pair.Value.Live)
                {
                    Engine.TriggerEntered(pair.Key, pair.Value);
                    Engine.TriggerEntered(pair.Value, pair.Key);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Placeholder: the scripts import this namespace and use nothing from it.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Placeholder: the scripts import this namespace and use nothing from it.
    /// </summary>
    public class Text
    {
    }
}
