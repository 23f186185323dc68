using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The lives shown as hearts: the HUD's children.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>
        /// Hides one heart and returns how many are left.
        /// </summary>
        public int decreaseLifes()
        {
            int left = 0;
            Transform last = null;
            foreach (Transform heart in transform)
            {
                if (heart.gameObject.activeSelf)
                {
                    left++;
                    last = heart;
                }
            }
            if (last == null)
            {
                return 0;
            }
            last.gameObject.SetActive(false);
            return left - 1;
        }
    }
}
