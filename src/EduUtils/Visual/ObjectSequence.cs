/*
 * Shows one child at a time. Awake and each set of CurrentChildIndex activate the child at the
 * index and deactivate all the others, so the first child shows from Awake.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children, its frames, at a time.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        private uint currentChildIndex;

        public uint CurrentChildIndex
        {
            get { return currentChildIndex; }
            set
            {
                currentChildIndex = value;
                show();
            }
        }

        public GameObject CurrentChild
        {
            get { return transform.GetChild((int)currentChildIndex).gameObject; }
        }

        void Awake()
        {
            show();
        }

        private void show()
        {
            int i = 0;
            foreach (Transform child in transform)
            {
                // An index past the last child hides every child, and CurrentChild then throws.
                child.gameObject.SetActive(i == currentChildIndex);
                i++;
            }
        }
    }
}
