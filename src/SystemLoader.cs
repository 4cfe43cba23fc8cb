/*
 * A Unity component that creates the core system at Start and updates it every frame.
 */
using UnityEngine;

public class SystemLoader : MonoBehaviour
{
    private ARPaint.CoreSystem coreSystem;

    // Use this for initialization
	void Start ()
    {
        coreSystem = new ARPaint.CoreSystem();
	}
	
    void Update()
    {
        coreSystem.update();
    }
}
