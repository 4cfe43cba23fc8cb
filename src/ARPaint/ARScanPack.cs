/*
 * Finds a scan overlay's four corner markers, four matching aim indicators, a portal object and a
 * count-down animator under one named root, then drives them each frame. The constructor caches
 * every piece and hides the corners and the portal. updateAim projects each corner through the
 * shared AR camera in DataKeeper and shows an aim only while its corner lands inside the screen
 * rectangle. allAimsReady then reads those aim states, and getCornersInScreenCoordinate returns
 * the same projections for the caller to store.
 */
using UnityEngine;

namespace ARPaint
{
    public class ARScanPack
    {
        /// <summary>
        /// Cached references grouped by role; updateAim pairs each aim with the corner of the same
        /// digit, 7, 9, 1 or 3.
        /// </summary>
        private struct ARScanPackUIs
        {
            public Transform corner7;
            public Transform corner9;
            public Transform corner1;
            public Transform corner3;

            public GameObject aim7GO;
            public GameObject aim9GO;
            public GameObject aim1GO;
            public GameObject aim3GO;

            public GameObject portalGate;
        };

        ARScanPackUIs UIs;
        public CountDown countDown;

        public ARScanPack(string rootGOName)
        {
            GameObject rootGO = GameObject.Find(rootGOName);
            // prepareUIs must run first, because both turn-off calls dereference the fields it
            // fills; a name not found under the root leaves its field null, and the constructor
            // then throws.
            prepareUIs(rootGO);          

            turnOffCorner();
            turnOffPortal();
        }

        void prepareUIs(GameObject rootGO)
        {
            // Passing true includes inactive children and the root itself, so hidden markers are
            // still found; when two objects share a name, the later one in the array wins.
            Transform[] tranArr = rootGO.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tranArr.Length; i++)
            {
                if (tranArr[i].name == "Corner 7")
                    UIs.corner7 = tranArr[i];
                else if (tranArr[i].name == "Corner 9")
                    UIs.corner9 = tranArr[i];
                else if (tranArr[i].name == "Corner 1")
                    UIs.corner1 = tranArr[i];
                else if (tranArr[i].name == "Corner 3")
                    UIs.corner3 = tranArr[i];
                else if (tranArr[i].name == "Aim 7")
                    UIs.aim7GO = tranArr[i].gameObject;
                else if (tranArr[i].name == "Aim 9")
                    UIs.aim9GO = tranArr[i].gameObject;
                else if (tranArr[i].name == "Aim 1")
                    UIs.aim1GO = tranArr[i].gameObject;
                else if (tranArr[i].name == "Aim 3")
                    UIs.aim3GO = tranArr[i].gameObject;                
                else if (tranArr[i].name == "PortalGate")
                    UIs.portalGate = tranArr[i].gameObject;                         
                else if (tranArr[i].name == "Count Down")                
                    countDown = new CountDown(tranArr[i].GetComponent<Animator>());                
            }
        }

        void turnOffCorner()
        {
            UIs.corner7.gameObject.SetActive(false);
            UIs.corner9.gameObject.SetActive(false);
            UIs.corner1.gameObject.SetActive(false);
            UIs.corner3.gameObject.SetActive(false);
        }

        public void updateAim()
        {
            UIs.aim7GO.SetActive(isCornerInScreen(UIs.corner7));
            UIs.aim9GO.SetActive(isCornerInScreen(UIs.corner9));            
            UIs.aim1GO.SetActive(isCornerInScreen(UIs.corner1));
            UIs.aim3GO.SetActive(isCornerInScreen(UIs.corner3));
        }

        bool isCornerInScreen(Transform corner)
        {
            Vector3 screenPosi = DataKeeper.ARCam.WorldToScreenPoint(corner.position);                              
            // Bounds are inclusive: a corner projected exactly on an edge, such as x equal to
            // Screen.width, still counts as on screen.
            if (screenPosi.x < 0 || screenPosi.x > Screen.width || screenPosi.y < 0 || screenPosi.y > Screen.height)            
                return false;            

            return true;
        }

        public void turnOffAllAims()
        {
            UIs.aim7GO.SetActive(false);
            UIs.aim9GO.SetActive(false);
            UIs.aim1GO.SetActive(false);
            UIs.aim3GO.SetActive(false);
        }

        /// <summary>
        /// Reads activeSelf instead of projecting again, so it answers for the aims as last set by
        /// updateAim or turnOffAllAims.
        /// </summary>
        public bool allAimsReady()
        {
            if (!UIs.aim7GO.activeSelf) return false;
            if (!UIs.aim9GO.activeSelf) return false;
            if (!UIs.aim1GO.activeSelf) return false;
            if (!UIs.aim3GO.activeSelf) return false;
            return true;
        }

        public void turnOffPortal()
        {
            UIs.portalGate.SetActive(false);
        }

        public void turnOnPortal()
        {            
            UIs.portalGate.SetActive(true);
        }

        public void getCornersInScreenCoordinate(out Vector3 corner7, out Vector3 corner9, out Vector3 corner1, out Vector3 corner3)
        {
            corner7 = DataKeeper.ARCam.WorldToScreenPoint(UIs.corner7.position);
            corner9 = DataKeeper.ARCam.WorldToScreenPoint(UIs.corner9.position);
            corner1 = DataKeeper.ARCam.WorldToScreenPoint(UIs.corner1.position);
            corner3 = DataKeeper.ARCam.WorldToScreenPoint(UIs.corner3.position);
        }
    }
}
