using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// The base of every game. A game ends with die(1) when won or die(0) when lost; the first call
    /// counts and the host reads it from Result.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        /// <summary>
        /// 1 won, 0 lost, -1 while the game is on.
        /// </summary>
        public static int Result { get; private set; } = -1;

        /// <summary>
        /// Called by the host before a game starts.
        /// </summary>
        public static void ClearResult()
        {
            Result = -1;
        }

        public void die(int result)
        {
            if (Result != -1)
            {
                return;
            }
            Result = result;
            Debug.Log("die(" + result + "): " + (result == 1 ? "game won" : "game lost"));
        }
    }
}
