using UnityEngine;

namespace EduUtils.Events
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The object's component of type T, added where it has none.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject target) where T : Component, new()
        {
            T component = target.GetComponent<T>();
            return component != null ? component : target.AddComponent<T>();
        }
    }
}
