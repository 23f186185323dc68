using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of cells: the children are the columns, from x 0, and each column's children its
    /// cells, from y 0.
    /// </summary>
    public class GridRep : MonoBehaviour
    {
        public GameObject[] this[int x]
        {
            get
            {
                Transform column = transform.GetChild(x);
                GameObject[] cells = new GameObject[column.childCount];
                for (int y = 0; y < cells.Length; y++)
                {
                    cells[y] = column.GetChild(y).gameObject;
                }
                return cells;
            }
        }
    }

    /// <summary>
    /// A cell's column x and row y in a GridRep.
    /// </summary>
    public struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
