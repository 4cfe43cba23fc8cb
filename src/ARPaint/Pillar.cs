/*
 * Models one climbable pillar, finding its gift slots, hint, hit effect and top collider by child
 * name. It spawns random gifts into free slots and counts them. When the avatar reaches the
 * trigger, each visible gift is reported by id through cbf_gotGift, a good-job effect plays, and
 * all gifts are cleared.
 */
using UnityEngine;

namespace ARPaint{
	public class Pillar {
		public const int ALL_GIFT_KINDS = 3;

		public delegate void dele_gotGift(int giftId);
		public dele_gotGift cbf_gotGift;

		private Transform pillarTran;
		private PillarMono pillarMono;
		private GameObject hitEffect;
		private GameObject hintEffect;
		private GameObject[] giftGOs;
		private Transform pillarTopTran;
		/// <summary>
		/// spawnNewGift activates one inactive slot per increment and cancelGift clears both the
		/// count and the slots, so the count matches the active gift objects.
		/// </summary>
		private int giftCount = 0;
		private MaterialPackMono materialPack;
		private BoxCollider collider;

		public Pillar(Transform targetTran){
			pillarTran = targetTran;
			// 範圍觸發的偵測器
			pillarMono = targetTran.GetComponentInChildren<PillarMono>();
			pillarMono.cbf_triggerEnter += new PillarMono.dele_triggerEnter (OnPillarTopTrigger);

			// 準備相關 GameObjects
			prepareComponents (targetTran);

			// 關閉雞蛋
			hitEffect.SetActive (false);
			// 關閉頂部亮點
			hintEffect.SetActive (false);
			// 關閉所有禮物
			giftGOs [0].SetActive (false);
			// All three gift children must exist, because prepareComponents leaves a slot null
			// when its named child is missing.
			giftGOs [1].SetActive (false);
			giftGOs [2].SetActive (false);

			// 用來取得禮盒植物的貼圖材質
			materialPack = GameObject.Find ("MaterialPack").GetComponent<MaterialPackMono> ();
		}
			
		// Avatar 碰到頂部後回報「所有」顯示中的禮物
		private void OnPillarTopTrigger(string targetName){
			if (targetName == "Avatar") {
				// 回報 ClimbGamePage 目前獲得物品
				if (cbf_gotGift != null) {
					// With Gift1 and Gift3 visible, the callback runs with 1 and then 3. Reporting
					// happens before cancelGift, which would otherwise leave nothing active to
					// count.
					for (int i = 0; i < ALL_GIFT_KINDS; i++) {
						if(giftGOs[i].activeSelf){
							cbf_gotGift(i + 1);	// id 從 1 開始
						}
					}
				}

				showGoodJobFX();

				// 雞蛋生效
				hitEffect.SetActive (true);
				// 取消禮物
				cancelGift ();
			}
		}

		// 顯示做得好 FX
		private void showGoodJobFX(){
			// 放到 Tracker 裡
			GameObject goJGO = GameObject.Find ("ImageTarget - Boy");

			// 顯示 Good Job! 字樣
			GameObject goodJobPrefab = Resources.Load<GameObject> ("prefab/FX_GoodJob");
			GameObject goodJobGO = GameObject.Instantiate<GameObject> (goodJobPrefab);
			goodJobGO.transform.parent = goJGO.transform;
			goodJobGO.transform.position = hitEffect.transform.position;
			goodJobGO.transform.localScale = Vector3.one;
			goodJobGO.SetActive (true);
			GameObject.Destroy (goodJobGO, 2.0f);
		}

		// 取得所有相關子物件
		private void prepareComponents(Transform targetTran){
			giftGOs = new GameObject[ALL_GIFT_KINDS];

			// 走訪子物件取得對應物品
			Transform[] allTrans = targetTran.GetComponentsInChildren<Transform>();
			// Names are matched exactly, and a later duplicate overwrites an earlier match.
			for (int i = 0; i < allTrans.Length; i++) {
				if (allTrans [i].name == "Hit") {
					hitEffect = allTrans [i].gameObject;
				} else if (allTrans [i].name == "Hint") {
					hintEffect = allTrans [i].gameObject;
				} else if (allTrans [i].name == "Gift1") {
					giftGOs [0] = allTrans [i].gameObject;
				} else if (allTrans [i].name == "Gift2") {
					giftGOs [1] = allTrans [i].gameObject;
				} else if (allTrans [i].name == "Gift3") {
					giftGOs [2] = allTrans [i].gameObject;
				} else if (allTrans [i].name == "Top Collider") {
					pillarTopTran = allTrans [i];
					// This BoxCollider is the one that hideCollider and showCollider toggle.
					collider = allTrans [i].GetComponentInChildren<BoxCollider> ();
				}
			}
		}

		// 此柱子有多少禮物
		public int GiftCount{
			get{ return giftCount;}
		}

		// 取得此柱子的名稱
		public string Name{
			get{ return pillarTran.name;}
		}

		// 顯示一個隨機禮物，必須是 Inactive 的
		public void spawnNewGift(){
			// 雞蛋暫時失效
			hitEffect.SetActive (false);
			// 恢復頂部亮點特效
			hintEffect.SetActive (true);

			// 隨機出現一個禮盒
			while(true){ 
				// Draws random slots until one is inactive. Callers must first check that
				// GiftCount is below ALL_GIFT_KINDS; otherwise no slot is free and the loop never
				// ends.
				int idx = Random.Range (0, ALL_GIFT_KINDS);
				if (!giftGOs [idx].activeSelf) {
					// The gift gets a random material before it becomes visible.
					giftGOs [idx].GetComponent<Renderer> ().material = materialPack.pickRandomOne ();
					giftGOs [idx].SetActive (true);
					break;
				}
			}

			giftCount++;
		}

		// 將禮物重置
		public void cancelGift(){
			giftCount = 0;
			giftGOs [0].SetActive (false);
			giftGOs [1].SetActive (false);
			giftGOs [2].SetActive (false);
			// 取消亮點
			hintEffect.SetActive (false);
		}
			
		// 此柱子的根座標
		public Vector3 Posi{
			get{ 
				return pillarTran.position;
			}
		}

		// 此柱子的頂部座標
		public Vector3 TopPoint{
			get{
				return pillarTopTran.position;
			}
		}

		public void hideCollider(){
			collider.enabled = false;
		}

		public void showCollider(){
			collider.enabled = true;
		}
	}
}
