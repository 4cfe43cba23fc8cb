/*
 * Forwards each trigger entry to an optional callback, passing only the entering collider's object
 * name.
 */
using UnityEngine;

namespace ARPaint
{
    public class PillarMono : MonoBehaviour
    {
        public delegate void dele_triggerEnter(string targetName);
        public dele_triggerEnter cbf_triggerEnter;

        void OnTriggerEnter(Collider other)
        {
            if (cbf_triggerEnter != null) {
                cbf_triggerEnter (other.name);
            }
        }
    }
}
