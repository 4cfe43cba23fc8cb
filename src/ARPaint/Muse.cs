/*
 * Plays the AudioSource found on the given root object on demand.
 */
using UnityEngine;

namespace ARPaint{
	public class Muse {

		private AudioSource soundEffect;

		public Muse(GameObject root){
			soundEffect = root.GetComponent<AudioSource> ();
		}

		public void play(){
			soundEffect.Play ();
		}
			
	}
}
