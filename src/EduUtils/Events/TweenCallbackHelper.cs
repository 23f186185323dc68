using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Passes an animation event's string on to the scripts listening to TweenEventString.
    /// </summary>
    public class TweenCallbackHelper : MonoBehaviour
    {
        public delegate void StringDelegate(string value);

        public event StringDelegate TweenEventString;

        /// <summary>
        /// Called by animation events.
        /// </summary>
        public void TweenEvent(string value)
        {
            if (TweenEventString != null)
            {
                TweenEventString(value);
            }
        }
    }
}
