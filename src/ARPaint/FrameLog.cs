/*
 * Prefixes log messages with a static frame counter, which advances only when NextFrame is called.
 */
using UnityEngine;

namespace ARPaint
{
    public class FrameLog
    {
        private static int frame = 0;

        public static void Log(string msg)
        {
            Debug.Log("[F" + frame + "] " + msg);
        }

        public static void NextFrame()
        {
            frame++;
        }
    }
}
