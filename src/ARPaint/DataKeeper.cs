/*
 * Shared state passed by reference between systems: elapsed time, current page and AR tag, the
 * four scan corners, and the flattened result texture.
 */
using UnityEngine;

namespace ARPaint
{
    public class DataKeeper
    {
        /// <summary>
        /// Static, so ARScanPack projects with the camera passed to the most recently constructed
        /// DataKeeper.
        /// </summary>
        public static Camera ARCam;
        float timePass;        

        PAGE nowPage;
        AR_TAG arTag = AR_TAG.NONE;                

        Corners corners;
        Texture2D resultTexture;
        
        // === === //
        public DataKeeper(Camera arCam)
        {
            ARCam = arCam;
        }

        public void setTimePass(float _timePass)
        {
            // CoreSystem sets this twice per frame, first to the fixed step and then to the real
            // delta, so the value depends on when it is read.
            timePass = _timePass;
        }

        public float TimePass
        {
            get
            {
                return timePass;
            }
        }
        
        public PAGE NowPage
        {
            get
            {
                return nowPage;
            }
            set
            {
                nowPage = value;
            }
        }

        public AR_TAG NowARTag
        {
            get
            {
                return arTag;
            }
            set
            {
                arTag = value;
            }
        }

        public void setCorners(Vector3 corner7, Vector3 corner9, Vector3 corner1, Vector3 corner3)
        {
            corners.c7 = corner7;
            corners.c9 = corner9;
            corners.c1 = corner1;
            corners.c3 = corner3;
        }

        public Corners getCorners()
        {
            return corners;
        }

        public Texture2D ResultTexture
        {
            get
            {
                return resultTexture;
            }
            set
            {
                resultTexture = value;
            }
        }

    }
}
