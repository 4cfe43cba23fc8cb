/*
 * Forwards Unity trigger enter and exit events to optional callbacks, passing the other collider's
 * whole GameObject; with no callback assigned, the event is dropped.
 */
using UnityEngine;

namespace ARPaint
{
    public class GirlMono : MonoBehaviour
    {
        public delegate void dele_triggerUpdated(GameObject target);
        public dele_triggerUpdated cbf_triggerEnter;
        public dele_triggerUpdated cbf_triggerExit;

        void OnTriggerEnter(Collider other)
        {
            if (cbf_triggerEnter != null) cbf_triggerEnter(other.gameObject);
        }

        void OnTriggerExit(Collider other)
        {
            if (cbf_triggerExit != null) cbf_triggerExit(other.gameObject);
        }
    }
}
