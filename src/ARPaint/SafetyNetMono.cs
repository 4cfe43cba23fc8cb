/*
 * Reports trigger entries and exits to two separate optional callbacks, passing only the other
 * collider's object name; an unset callback simply drops that event.
 */
using UnityEngine;

namespace ARPaint
{
    public class SafetyNetMono : MonoBehaviour
    {
        public delegate void dele_triggerHappen(string targetName);
        public dele_triggerHappen cbf_triggerEnter;
        public dele_triggerHappen cbf_triggerExit;

        void OnTriggerEnter(Collider other)
        {
            if (cbf_triggerEnter != null) {
                cbf_triggerEnter (other.name);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (cbf_triggerExit != null) {
                cbf_triggerExit (other.name);
            }
        }
    }
}
