/*
 * Finds the child named Grass plus the id inside the game pack and applies a given texture to
 * every renderer beneath it.
 */
using UnityEngine;

namespace ARPaint{
	public class GrassController {
		private Renderer[] rends;

		public GrassController(int id, GameObject gamePackGO){
			Transform[] trans = gamePackGO.GetComponentsInChildren<Transform> ();
			for (int i = 0; i < trans.Length; i++) {
				if (trans [i].name == "Grass" + id) {
					rends = trans [i].GetComponentsInChildren<Renderer> ();
				}
			}
		}

		public void updateTexture(Texture2D texture){
			for(int i = 0; i < rends.Length; i++){				
				rends [i].material.SetTexture ("_MainTex", texture);
			}
		}
	}
}
