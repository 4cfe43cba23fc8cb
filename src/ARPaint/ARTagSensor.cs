/*
 * Keeps DataKeeper.NowARTag in step with image-target tracking. It hooks the detect and lost
 * callbacks of the two named image targets, then maps a detected trackable name to BOY or GIRL and
 * any other name to NONE.
 */
using UnityEngine;

namespace ARPaint
{
    public class ARTagSensor
    {
        DataKeeper dataKeeper;

        public ARTagSensor(DataKeeper _dataKeeper)
        {
            dataKeeper = _dataKeeper;

            registerARTagEvents("ImageTarget - Boy");
            registerARTagEvents("ImageTarget - Girl");
        }

        void registerARTagEvents(string imageTargetName)
        {
            GameObject imageTargetGO = GameObject.Find(imageTargetName);
            ARTrackableEventHandler eventHandler = imageTargetGO.GetComponent<ARTrackableEventHandler>();
            eventHandler.cbf_detectARTag += OnDetectARTag;
            eventHandler.cbf_lostARTag += OnLostARTag;
        }

        void OnDetectARTag(string ARTagName)
        {
            if(ARTagName == DEF_SYSTEM.BOY_TAG)
            {
                dataKeeper.NowARTag = AR_TAG.BOY;
            }
            else if(ARTagName == DEF_SYSTEM.GIRL_TAG)
            {
                dataKeeper.NowARTag = AR_TAG.GIRL;
            }
            else 
            {
                dataKeeper.NowARTag = AR_TAG.NONE;
            }
        }

        /// <summary>
        /// Any loss sets the tag to NONE whatever the name, so losing one target clears it even
        /// while the other is still tracked.
        /// </summary>
        void OnLostARTag(string ARTagName)
        {
            dataKeeper.NowARTag = AR_TAG.NONE;
        }

        public void avoidWarning()
        {

        }
    }
}
