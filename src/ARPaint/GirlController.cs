/*
 * Wraps one girl figure found by name in the game pack, holding her renderer, animator, collider,
 * trigger relay and sound. It turns taps and music-node contacts into a shake animation, a sound
 * and an optional effect. Shaking starts on tapped or a trigger enter, and stops on a trigger
 * exit, on reset, or when the countdown in update runs out.
 */
using UnityEngine;

namespace ARPaint{
	public class GirlController {
		public delegate void dele_successHit();
		public dele_successHit cbf_successHit;

		private const float SHAKE_DURATION = 0.5f;

		private Transform tran;
		private Renderer rend;
		private Animator ani;
		private CapsuleCollider collider;
		private GirlMono collison;
		private Muse muse;
		private string musicFXPrefabName;
		/// <summary>
		/// Because the timer starts at the full duration, the first half second of updates after
		/// construction counts down and then clears Shake.
		/// </summary>
		private float shakeDuration = SHAKE_DURATION;

		/// <summary>
		/// A snapshot of a world position. It stays at zero when no Hit child exists, which puts
		/// the music effect at the world origin.
		/// </summary>
		private Vector3 hitPosi = Vector3.zero;

		public GirlController(int girlId, GameObject gamePackGO){

			Transform[] trans = gamePackGO.GetComponentsInChildren<Transform> ();
			// If several transforms carry the name, the last one found wins; if none does, the
			// fields stay null.
			for (int i = 0; i < trans.Length; i++) {
				if (trans [i].name == "Girl" + girlId) {
					tran = trans [i];
					rend = tran.GetComponentInChildren<Renderer> ();
					ani = tran.GetComponentInChildren<Animator> ();
					collider = tran.GetComponentInChildren<CapsuleCollider> ();

					collison = tran.GetComponent<GirlMono> ();
					// GirlMono relays its trigger events to these handlers.
					collison.cbf_triggerEnter += new GirlMono.dele_triggerUpdated (OnTriggerEnter);
					collison.cbf_triggerExit += new GirlMono.dele_triggerUpdated (OnTriggerExit);

					muse = new Muse (tran.gameObject);

					// 記錄女生的 hit 座標，比較容易顯示特效
					Transform hitTran = ChildFinder.FindChild(tran, "Hit");
					if(hitTran != null){
						hitPosi = hitTran.position;
					}
				}
			}

			// For example, girl 3 loads prefab/FX_Music3.
			musicFXPrefabName = "prefab/FX_Music" + girlId;
		}

		// 女生碰到節點要擺動
		private void OnTriggerEnter(GameObject target){
			// Requiring more than nine characters excludes a bare "MusicNode" name, while names
			// such as "MusicNode1" pass the prefix check.
			if (target.name.Length > 9 && target.name.Substring (0, 9) == "MusicNode") {
				ani.SetBool ("Shake", true);
			}
		}

		// 女生離開節點則停止擺動
		private void OnTriggerExit(GameObject target){
			if (target.name.Length > 9 && target.name.Substring (0, 9) == "MusicNode") {
				ani.SetBool ("Shake", false);
			}
		}
		
		// 停止擺動
		public void reset(){
			ani.SetBool ("Shake", false);
		}

		public void updateTexture(Texture2D texture){
			// Reading material gives this renderer its own material instance, so only this girl
			// changes.
			rend.material.SetTexture ("_MainTex", texture);
		}

		public void update(float timePass){
			// 還在抖動中
			if (shakeDuration > 0.0f) {
				// With 0.2-second frames after a tap, the timer goes 0.3, 0.1, then -0.1, and
				// Shake clears on the third update.
				shakeDuration -= timePass;
				// 抖動計時結束
				if (shakeDuration <= 0.0f) {
					ani.SetBool ("Shake", false);
				}
			}
		}

		// 被正確的節點點到
		public void tapped(bool perfectHit){
			// 完美打到 Node 則顯示爆滿特效
			if (perfectHit) {
				showMusicNodeFX ();
			}

			muse.play ();

			ani.SetBool ("Shake", true);
			// Each tap restarts the timer, so repeated taps extend the shake.
			shakeDuration = SHAKE_DURATION;
		}

		// 顯示做得好 FX
		private void showGoodJobFX(){
			// 放到 Tracker 裡
			GameObject goJGO = GameObject.Find ("ImageTarget - Girl");

			// 顯示 Good Job! 字樣
			GameObject goodJobPrefab = Resources.Load<GameObject> ("prefab/FX_GoodJob");
			GameObject goodJobGO = GameObject.Instantiate<GameObject> (goodJobPrefab);
			goodJobGO.transform.parent = goJGO.transform;
			goodJobGO.transform.position = tran.position;
			goodJobGO.transform.localScale = Vector3.one;
			goodJobGO.SetActive (true);
			GameObject.Destroy (goodJobGO, 2.0f);
		}

		// 顯示點擊女生 FX
		private void showHitFX(){
			// 放到 Tracker 裡
			GameObject goJGO = GameObject.Find ("ImageTarget - Girl");

			// 顯示點擊特效
			GameObject hitPrefab = Resources.Load<GameObject> ("prefab/FX_Hit");
			GameObject hitGO = GameObject.Instantiate<GameObject> (hitPrefab);
			hitGO.transform.parent = goJGO.transform;
			hitGO.transform.position = tran.position;
			hitGO.transform.localScale = Vector3.one;
			hitGO.SetActive (true);
			GameObject.Destroy (hitGO, 3.0f);
		}

		// 顯示碰到 MusicNode FX
		private void showMusicNodeFX(){
			// 放到 Tracker 裡
			GameObject goJGO = GameObject.Find ("ImageTarget - Girl");

			// 顯示音符特效
			GameObject fxPrefab = Resources.Load<GameObject> (musicFXPrefabName);
			GameObject fxGO = GameObject.Instantiate<GameObject> (fxPrefab);
			fxGO.transform.parent = goJGO.transform;
			fxGO.transform.position = tran.position;
			fxGO.transform.position = hitPosi;
			fxGO.transform.localScale = Vector3.one;
			fxGO.SetActive (true);
			GameObject.Destroy (fxGO, 2.0f);
		}

		public void hideCollider(){
			collider.enabled = false;
		}

		public void showCollider(){
			collider.enabled = true;
		}
	}
}
