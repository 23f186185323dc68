// Stand-in for the Unity engine's host loop (UnityEngine), written for this project: the frame
// loop with a fixed time step, Time, Debug, Input and a plain 2D physics step. The host (the
// example and the tests) builds a scene, then drives it through Engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Seconds of game time per frame; the physics step is one frame.
        /// </summary>
        public const float Step = 0.02f;

        private class ScheduledCall
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        private static List<GameObject> objects = new List<GameObject>();
        private static List<ScheduledCall> invokes = new List<ScheduledCall>();
        private static List<Object> toDestroy = new List<Object>();
        private static bool building;
        private static long frames;

        /// <summary>
        /// Raised every frame after Update; DOTween's stand-in moves its tweens here.
        /// </summary>
        public static event Action AfterUpdate;

        /// <summary>
        /// Raised by Reset, before a new scene is built.
        /// </summary>
        public static event Action Resetting;

        /// <summary>
        /// Forgets the scene, the time, the input and the scheduled calls; what is created until
        /// EndBuild is the new scene, whose Awake waits for EndBuild.
        /// </summary>
        public static void Reset()
        {
            if (Resetting != null)
            {
                Resetting();
            }
            objects = new List<GameObject>();
            invokes = new List<ScheduledCall>();
            toDestroy = new List<Object>();
            Physics.contacts.Clear();
            frames = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.Clear();
            building = true;
        }

        /// <summary>
        /// Takes the object and its children out of the scene: the loop, Find and physics pass it
        /// by, and Instantiate puts an active clone into the scene.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.isPrefab = true;
        }

        /// <summary>
        /// Ends the scene's building: every component of an active object gets Awake.
        /// </summary>
        public static void EndBuild()
        {
            building = false;
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Activated(go);
                }
            }
        }

        /// <summary>
        /// Runs one frame: Start, Update, tweens, due Invokes, LateUpdate, physics, then the objects
        /// destroyed in the frame go.
        /// </summary>
        public static void Frame()
        {
            if (building)
            {
                EndBuild();
            }
            frames++;
            Time.deltaTime = Step;
            Time.time = (float)(frames * (double)Step);

            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Message(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && IsLive(b))
                {
                    Message(b, "Update");
                }
            }
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }
            RunInvokes();
            foreach (MonoBehaviour b in live)
            {
                if (b.started && IsLive(b))
                {
                    Message(b, "LateUpdate");
                }
            }
            Physics.Step(Step);
            DestroyMarked();
            Input.EndFrame();
        }

        /// <summary>
        /// Sends a mouse message (OnMouseDown, OnMouseUp, OnMouseUpAsButton) to the object's scripts;
        /// as in Unity, an object whose colliders are all disabled is not hit by the pointer.
        /// </summary>
        public static void SendMouse(GameObject target, string message)
        {
            Collider2D[] colliders = target.GetComponents<Collider2D>();
            if (colliders.Length > 0 && Array.TrueForAll(colliders, c => !c.enabled))
            {
                return;
            }
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    ((MonoBehaviour)c).CallMessage(message, null);
                }
            }
        }

        /// <summary>
        /// The first object of the scene with the name, active or not.
        /// </summary>
        public static GameObject FindInScene(string name)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (go.InScene)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        internal static void ComponentAdded(Component c)
        {
            if (!building && c.gameObject.InScene && c.gameObject.activeInHierarchy)
            {
                Awake(c);
                c.OnActivated();
            }
        }

        internal static void Instantiated(GameObject clone)
        {
            if (!building && clone.activeInHierarchy)
            {
                Activated(clone);
            }
        }

        /// <summary>
        /// The object became active in the scene: its components and its active children's get
        /// Awake where they had none, and are told that they are active.
        /// </summary>
        internal static void Activated(GameObject go)
        {
            if (building || !go.InScene)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Awake(c);
            }
            foreach (Component c in go.components.ToArray())
            {
                c.OnActivated();
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Activated(child.gameObject);
                }
            }
        }

        private static void Awake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !b.awoken && !b.destroyed)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
        }

        private static bool IsLive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy && b.gameObject.InScene;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && IsLive(b))
                    {
                        result.Add(b);
                    }
                }
            }
            return result;
        }

        private static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = MonoBehaviour.FindMethod(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                Call(() => m.Invoke(b, null));
            }
        }

        /// <summary>
        /// Runs a script's code; as in Unity, an exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception: " + e.InnerException);
            }
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new ScheduledCall { target = target, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(c => c.target == (object)target && (method == null || c.method == method));
        }

        private static void RunInvokes()
        {
            while (true)
            {
                ScheduledCall next = null;
                foreach (ScheduledCall c in invokes)
                {
                    if (c.due <= Time.time + 1e-4 && (next == null || c.due < next.due))
                    {
                        next = c;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.rate > 0f)
                {
                    next.due += next.rate;
                }
                else
                {
                    invokes.Remove(next);
                }
                if (next.target.destroyed)
                {
                    invokes.Remove(next);
                    continue;
                }
                MethodInfo m = MonoBehaviour.FindMethod(next.target.GetType(), next.method);
                if (m == null)
                {
                    Debug.Log("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
                    continue;
                }
                Call(() => m.Invoke(next.target, null));
            }
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyMarked()
        {
            List<Object> marked = toDestroy;
            toDestroy = new List<Object>();
            foreach (Object obj in marked)
            {
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    if (go.transform.parent != null)
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                    DestroyTree(go);
                }
                else
                {
                    Component c = (Component)obj;
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter2D to the scripts of each object.
        /// </summary>
        internal static void TriggerEntered(Collider2D a, Collider2D b)
        {
            foreach (Component c in a.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    ((MonoBehaviour)c).CallMessage("OnTriggerEnter2D", b);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    /// <summary>
    /// Input that the host sets: held keys, presses, mouse button presses and the pointer.
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<int> buttonsPressed = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return buttonsPressed.Contains(button); }

        /// <summary>
        /// Holds the key down from the next frame on; GetKeyDown is true in that frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key) { held.Remove(key); }

        /// <summary>
        /// Presses the mouse button for the next frame.
        /// </summary>
        public static void PressMouseButton(int button) { buttonsPressed.Add(button); }

        internal static void EndFrame()
        {
            pressed.Clear();
            buttonsPressed.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
