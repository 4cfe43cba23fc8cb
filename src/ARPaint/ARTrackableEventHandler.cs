/*
 * Relays Vuforia tracking changes as plain name callbacks. It registers with the
 * TrackableBehaviour on its own object at Start, and on each state change it reports detection or
 * loss with that trackable's name.
 */
using UnityEngine;
using Vuforia;

namespace ARPaint
{
    public class ARTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        public delegate void dele_ARTagStateChanged(string tagName);

        /// <summary>
        /// Public delegate fields; subscribers add with +=, and a null field means no one is
        /// listening.
        /// </summary>
        public dele_ARTagStateChanged cbf_detectARTag;
        public dele_ARTagStateChanged cbf_lostARTag;
        
        private TrackableBehaviour trackableBehaviour;

        void Start()
        {
            trackableBehaviour = GetComponent<TrackableBehaviour>();
            if (trackableBehaviour)
                trackableBehaviour.RegisterTrackableEventHandler(this);                  
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {            
            // EXTENDED_TRACKED counts as detected, and every other new status fires the lost
            // callback; a move such as DETECTED to TRACKED fires detect again.
            if(newStatus == TrackableBehaviour.Status.DETECTED ||
               newStatus == TrackableBehaviour.Status.TRACKED ||
               newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                if (cbf_detectARTag != null)
                    cbf_detectARTag(trackableBehaviour.TrackableName);
            }
            else if(previousStatus == TrackableBehaviour.Status.TRACKED && newStatus == TrackableBehaviour.Status.NOT_FOUND)
            {
                if (cbf_lostARTag != null)
                    cbf_lostARTag(trackableBehaviour.TrackableName);
            }
            else
            {
                if (cbf_lostARTag != null)
                    cbf_lostARTag(trackableBehaviour.TrackableName);
            }
        }
    }
}
