using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        private static int[] lastOrder = new int[0];

        /// <summary>
        /// Shuffles the array and remembers the order it used.
        /// </summary>
        public static void randomize<T>(ref T[] array)
        {
            int[] order = new int[array.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            for (int i = order.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                int t = order[i];
                order[i] = order[j];
                order[j] = t;
            }
            lastOrder = order;
            randomizeSameOrder(ref array);
        }

        /// <summary>
        /// Puts an array of the same length in the order the last randomize used.
        /// </summary>
        public static void randomizeSameOrder<T>(ref T[] array)
        {
            T[] result = new T[array.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = array[lastOrder[i]];
            }
            array = result;
        }

        public static void printList(List<int> list)
        {
            Debug.Log(string.Join(", ", list));
        }
    }
}
