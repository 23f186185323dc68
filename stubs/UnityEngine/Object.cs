// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, written for this project. Only the members that the
// scripts, EduUtils and the host call, each doing in its plainest form what Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            // Two distinct destroyed objects compare equal here; in Unity they compare unequal.
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Unity's Equals follows ==, so a destroyed object Equals null there; here only the same
        /// reference is Equal.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.CloneHierarchy();
            if (original is GameObject)
            {
                return clone as T;
            }
            int index = source.components.IndexOf((Component)(Object)original);
            return clone.components[index] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            Transform t = clone is GameObject ? ((GameObject)(Object)clone).transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// The object goes at the end of the frame; a second Destroy or Destroy of null does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.MarkForDestroy(obj);
            }
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        private bool active = true;
        private Transform myTransform;

        public GameObject(string name)
        {
            this.name = name;
            myTransform = new Transform();
            myTransform.owner = this;
            components.Add(myTransform);
            Engine.Register(this);
        }

        public Transform transform { get { return myTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// The object is in the scene: not a prefab, not part of one, not destroyed.
        /// </summary>
        internal bool InScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return !destroyed && !root.gameObject.isPrefab;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            // Deactivating sends nothing here; Unity would call OnDisable on the object's scripts.
            if (!wasActive && activeInHierarchy)
            {
                Engine.Activated(this);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return c as T;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    result.Add(c as T);
                }
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.owner = this;
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        /// <summary>
        /// The components of this object and its descendants, active objects only, as in Unity.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> result = new List<T>();
            CollectInChildren(result);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result) where T : class
        {
            if (!activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
            {
                child.gameObject.CollectInChildren(result);
            }
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Finds an active object of the scene by its name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only exact names match; Unity's Find also takes a path with '/' through the
            // hierarchy.
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            // No activeness check, so an inactive object's scripts still get the message; Unity
            // sends no messages to inactive objects.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= ((MonoBehaviour)c).CallMessage(methodName, value);
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject CloneHierarchy()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyInto(null, map);
            clone.name = name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is Component && !(copy is Transform))
                {
                    RemapFields(copy, map);
                }
            }
            Engine.Instantiated(clone);
            return clone;
        }

        private GameObject CopyInto(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            copy.transform.localPosition = transform.localPosition;
            copy.transform.eulerAngles = transform.eulerAngles;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                // Every field is copied, private and unserialized ones too; Unity's Instantiate
                // copies only serialized fields and leaves the rest at their defaults.
                Component cc = (Component)c.ShallowCopy();
                cc.owner = copy;
                cc.ResetEngineState();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.CopyInto(copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Points the copied fields at the copies of the objects they referred to, and drops event
        /// subscribers, which Unity does not copy.
        /// </summary>
        private static void RemapFields(Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = copy.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Delegate)
                    {
                        field.SetValue(copy, null);
                    }
                    else if (value is Object && map.ContainsKey((Object)value))
                    {
                        field.SetValue(copy, map[(Object)value]);
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
                    {
                        // Only arrays are copied. A List or other reference field stays shared
                        // between original and clone, while Unity gives the clone its own copy of
                        // a serialized list.
                        Array array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            Object element = array.GetValue(i) as Object;
                            if (!ReferenceEquals(element, null) && map.ContainsKey(element))
                            {
                                array.SetValue(map[element], i);
                            }
                        }
                        field.SetValue(copy, array);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }

        public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }

        internal virtual void ResetEngineState() { }

        /// <summary>
        /// Called by the engine when the component's object becomes active in the scene.
        /// </summary>
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls nothing, where Unity's enabled property sends
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>
    /// A script: the engine calls its messages (Awake, Start, Update, LateUpdate, OnTriggerEnter2D,
    /// the mouse messages) by name, private methods too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal bool awoken;
        internal bool started;

        internal override void ResetEngineState()
        {
            awoken = false;
            started = false;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls the named method with the value when it takes one; false where there is none.
        /// </summary>
        internal bool CallMessage(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] parameters = m.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type wanted = parameters[0].ParameterType;
                // A string is converted to the parameter's type here, so "3" reaches an int
                // parameter as 3; Unity does no such conversion.
                args[0] = value is string && wanted != typeof(string) && wanted != typeof(object)
                    ? Convert.ChangeType(value, wanted, System.Globalization.CultureInfo.InvariantCulture)
                    : value;
            }
            Engine.Call(() => m.Invoke(this, args));
            return true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.ScheduleInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }
    }

    /// <summary>
    /// Position, rotation and scale. The world position is the parent's plus the local position;
    /// rotation and scale are not composed.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private Vector3 euler;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = Quaternion.Euler(value).eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler); }
            set { euler = value.eulerAngles; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Moves this transform under the parent, keeping its world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
