/*
 * Tracks whether the avatar is inside the scene object named SafetyNet by setting a flag on its
 * trigger enter and clearing it on exit. Callers can also switch that collider on and off.
 */
using UnityEngine;

namespace ARPaint{
	public class SafetyNet {
		private SafetyNetMono netMono;
		private BoxCollider collider;

		// 是否碰到安全區域
		private bool captured;

		public SafetyNet(){
			GameObject safetyNetGO = GameObject.Find ("SafetyNet");
			collider = safetyNetGO.GetComponent<BoxCollider> ();
			netMono = safetyNetGO.GetComponent<SafetyNetMono> ();
			netMono.cbf_triggerEnter += new SafetyNetMono.dele_triggerHappen (OnSafetyNetEnter);
			netMono.cbf_triggerExit += new SafetyNetMono.dele_triggerHappen (OnSafetyNetExit);
		}

		// Avatar 碰到安全網
		private void OnSafetyNetEnter(string targetName){
			if (targetName == "Avatar") {
				// Other objects entering or leaving leave the flag unchanged.
				captured = true;
			}
		}

		// Avatar 離開安全網
		private void OnSafetyNetExit(string targetName){
			if (targetName == "Avatar") {
				captured = false;
			}
		}

		public bool Captured{
			get{ return captured;}
		}

		public void hideCollider(){
			collider.enabled = false;
		}

		public void showCollider(){
			collider.enabled = true;
		}
	}
}
