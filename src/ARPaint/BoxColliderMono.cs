/*
 * Forwards Unity trigger enter and exit events on this object to optional callbacks, passing only
 * the other collider's name; with no callback assigned, the event is dropped.
 */
using UnityEngine;

namespace ARPaint
{
    public class BoxColliderMono : MonoBehaviour
    {
        public delegate void dele_triggerEvent(string targetName);
        public dele_triggerEvent cbf_triggerEnter;
        public dele_triggerEvent cbf_triggerExit;

        void OnTriggerEnter(Collider other)
        {
            if (cbf_triggerEnter != null) cbf_triggerEnter(other.name);
        }

        void OnTriggerExit(Collider other)
        {
            if (cbf_triggerExit != null) cbf_triggerExit(other.name);
        }
    }
}
