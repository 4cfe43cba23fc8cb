/*
 * Builds the rhythm chart for the girl game. Each music node targets one of eight girls by index,
 * starts from that girl's world position and fires at a fixed time. The whole list is reset,
 * updated, shown or hidden together. A hit succeeds when a node for the tapped girl is ripe, and
 * that node is then killed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ARPaint{
	public class DJ {
		private const float FLY_SPEED = 2.0f;

		private enum GIRL{
			ID_1,
			ID_2,
			ID_3,
			ID_4,
			ID_5,
			ID_6,
			ID_7,
			ID_8,
			Count
		}

		private Vector3[] girlsPosi;
		private List<MusicNode> nodes;

		public DJ(GameObject gamePackGO, float scaleSize){
			// These are set before any node is built, because the static values are shared by
			// every MusicNode.
			MusicNode.Container = ChildFinder.FindChild (gamePackGO.transform, "Music");
			MusicNode.SpawnPosi = ChildFinder.FindChild (gamePackGO.transform, "Spawn").position;

			// 計算出所有女生的座標，比較 clean
			prepareGirlsPosi (gamePackGO);

			// 全部節點
			buildAllNodes ();
		}

		// 計算出所有女生的座標，比較 clean
		private void prepareGirlsPosi(GameObject gamePackGO){
			girlsPosi = new Vector3[(int)GIRL.Count];
			for (int i = 0; i < (int)GIRL.Count; i++) {
				// Expects children named Girl1 to Girl8 and captures their world positions once.
				Transform girlTran = ChildFinder.FindChild (gamePackGO.transform, "Girl" + (i + 1));
				girlsPosi [i] = girlTran.position;
			}
		}

		// 所有節點
		private void buildAllNodes(){
			// Each node takes a target index, that girl's position and a time in seconds. The
			// index equals the GIRL value, so 4 pairs with ID_5.
			nodes = new List<MusicNode> ();
			// 第一段節奏
			nodes.Add( new MusicNode(4, girlIdToPosi(GIRL.ID_5)	, 0.00f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3)	, 1.24f));
			nodes.Add( new MusicNode(7, girlIdToPosi(GIRL.ID_8)	, 1.88f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3)	, 3.06f));
			nodes.Add( new MusicNode(1, girlIdToPosi(GIRL.ID_2)	, 3.69f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3)	, 6.85f));
			nodes.Add( new MusicNode(3, girlIdToPosi(GIRL.ID_4)	, 7.46f));
			nodes.Add( new MusicNode(5, girlIdToPosi(GIRL.ID_6)	, 8.64f));
			nodes.Add( new MusicNode(4, girlIdToPosi(GIRL.ID_5)	, 9.38f));
			nodes.Add( new MusicNode(3, girlIdToPosi(GIRL.ID_4)	, 10.35f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3), 11.14f));
			// 第二段節奏
			nodes.Add( new MusicNode(4, girlIdToPosi(GIRL.ID_5), 14.00f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3), 15.70f));
			nodes.Add( new MusicNode(7, girlIdToPosi(GIRL.ID_8), 16.20f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3), 17.35f));
			nodes.Add( new MusicNode(1, girlIdToPosi(GIRL.ID_2), 18.03f));
			// The second phrase closes with a run from index 6 down to 0.
			nodes.Add( new MusicNode(6, girlIdToPosi(GIRL.ID_7), 21.06f));
			nodes.Add( new MusicNode(5, girlIdToPosi(GIRL.ID_6), 21.44f));
			nodes.Add( new MusicNode(4, girlIdToPosi(GIRL.ID_5), 21.98f));
			nodes.Add( new MusicNode(3, girlIdToPosi(GIRL.ID_4), 22.98f));
			nodes.Add( new MusicNode(2, girlIdToPosi(GIRL.ID_3), 23.57f));
			nodes.Add( new MusicNode(1, girlIdToPosi(GIRL.ID_2), 24.74f));
			nodes.Add( new MusicNode(0, girlIdToPosi(GIRL.ID_1), 25.55f));
		}

		// 依照 GIRL id 取得座標資訊
		private Vector3 girlIdToPosi(GIRL girlId){
			return girlsPosi [(int)girlId];
		}

		// 重置所有節點
		public void reset(){
			for (int i = 0, length = nodes.Count; i < length; i++) {
				nodes [i].reset ();
			}
		}
			
		// 更新所有節點
		public void update(float nowTime){
			for (int i = 0, length = nodes.Count; i < length; i++) {
				nodes [i].update (nowTime);
			}
		}

		// 嘗試對節點，如果成功則範圍 true ，失敗則回報 false 
		public bool tryHitRipeNode(int girlId){
			// Scans in list order and kills only the first ripe node for this girl. Her unripe
			// nodes are skipped, so a later ripe node can still match.
			for (int i = 0, length = nodes.Count; i < length; i++) {
				if (nodes [i].TargetID != girlId) {
					continue;
				}
				if (nodes [i].isRipe ()) {
					nodes [i].kill ();
					return true;
				}
			}

			return false;
		}

		// 隱藏所有節點
		public void hideNodes(){
			for (int i = 0, length = nodes.Count; i < length; i++) {
				nodes [i].hide ();
			}
		}

		// 顯示所有節點
		public void showNodes(){
			for (int i = 0, length = nodes.Count; i < length; i++) {
				nodes [i].show ();
			}
		}

	}
}
