using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// The camera's behaviour; PawsGame moves its transform.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
    }
}
