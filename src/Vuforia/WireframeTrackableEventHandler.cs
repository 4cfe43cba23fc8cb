/*
 * Shows or hides an image target's augmentation as tracking changes. Once registered with the
 * TrackableBehaviour on the same object, it enables every Renderer, Collider and
 * WireframeBehaviour beneath it when tracking is found, inactive ones included. It disables them
 * all when tracking is lost and logs the trackable name each time.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
public class WireframeTrackableEventHandler : MonoBehaviour, 
                                              ITrackableEventHandler { 
 
    private TrackableBehaviour mTrackableBehaviour;
    
    
        
    void Start() {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Registration is skipped when no TrackableBehaviour is present, so no state changes ever
        // arrive.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
   
     
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Only DETECTED and TRACKED count as found; EXTENDED_TRACKED falls into the lost branch,
        // unlike ARTrackableEventHandler, which treats it as detected.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound() {
        
        // Passing true collects components on inactive children too, so they are already enabled
        // when those objects become active.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireBehaviorComponents = GetComponentsInChildren<WireframeBehaviour>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents) {
            component.enabled = true;
        }

        // Show Component
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
        foreach (WireframeBehaviour comp in wireBehaviorComponents)
        {
            comp.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }

    private void OnTrackingLost() {
        
        // Same component search as OnTrackingFound, so exactly the set it enables is disabled
        // here.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireBehaviorComponents = GetComponentsInChildren<WireframeBehaviour>(true);
        
        // Disable rendering:
        foreach (Renderer component in rendererComponents) {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            //Hide Collider
            component.enabled = false;
        }
        foreach (WireframeBehaviour comp in wireBehaviorComponents)
        {
            //Disable wireframe
            comp.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
}
}
