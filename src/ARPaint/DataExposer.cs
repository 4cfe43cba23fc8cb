/*
 * Static slot for sharing one DataKeeper; it starts as null.
 */
using UnityEngine;

namespace ARPaint
{
    public class DataExposer
    {
        public static DataKeeper dataKeeper = null;
    }
}
