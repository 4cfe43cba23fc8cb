/*
 * Holds four corner positions as Vector3 fields named c7, c9, c1 and c3.
 */
using UnityEngine;

namespace ARPaint
{
    public struct Corners
    {
        public Vector3 c7;
        public Vector3 c9;
        public Vector3 c1;
        public Vector3 c3;
    }
}
