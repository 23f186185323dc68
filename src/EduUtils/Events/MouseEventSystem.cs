/*
 * Turns Unity's mouse messages for this object's collider into one event, MouseEvent, which gives
 * each listener the object and tells whether the button went down, came up or clicked.
 */
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICK
    }

    public class GenericMouseEvent<T>
    {
        public delegate void MouseDelegate(T target, MouseEventType type);
    }

    /// <summary>
    /// Raises MouseEvent with its own object for the mouse messages, only while it is enabled.
    /// </summary>
    public class MouseEventSystem : MonoBehaviour
    {
        public event GenericMouseEvent<GameObject>.MouseDelegate MouseEvent;

        private void raise(MouseEventType type)
        {
            if (enabled && MouseEvent != null)
            {
                MouseEvent(gameObject, type);
            }
        }

        void OnMouseDown()
        {
            raise(MouseEventType.DOWN);
        }

        void OnMouseUp()
        {
            raise(MouseEventType.UP);
        }

        /// <summary>
        /// Unity sends this only when the button comes up over the same collider it went down on.
        /// </summary>
        void OnMouseUpAsButton()
        {
            raise(MouseEventType.CLICK);
        }
    }
}
