// Stand-in for the Vuforia AR engine's trackables: no camera tracking; the host sets a
// TrackableBehaviour's status and every registered handler hears the change. Written from how
// src/ and the player call it, not from Vuforia's source.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; set; }
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>What the camera would report: tells every handler the previous and new status.</summary>
        public void SetStatus(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class WireframeBehaviour : Behaviour { }

    public abstract class WordAbstractBehaviour : MonoBehaviour { }
}
