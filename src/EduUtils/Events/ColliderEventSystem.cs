using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises TriggerEntered on a trigger contact while it is enabled.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void TriggerDelegate(ColliderEventSystem trigger, Collider2D other);

        public event TriggerDelegate TriggerEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (enabled && TriggerEntered != null)
            {
                TriggerEntered(this, other);
            }
        }
    }
}
