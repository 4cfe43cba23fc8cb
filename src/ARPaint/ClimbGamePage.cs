/*
 * Runs the timed climbing game anchored to the boy image target. enter builds the game pack once,
 * then resets gifts, counters, colliders and music, and update drives play each frame while the
 * boy tag is tracked. During play a gift spawns on a random pillar every two seconds and taps on
 * the ground move the boy. Touching a pillar makes him climb if it holds a gift or slide down if
 * it does not, and pillars report collected gifts through a callback that updates the menu
 * counters. When time runs out an effect shows, a four-second wait follows, and the page switches
 * to the intro page.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenleVio.Input;

namespace ARPaint{
	public class ClimbGamePage : IPage {

		/// <summary>
		/// These are read only in spawnGamePack, which runs only while gamePack is null, so
		/// changing them after the first enter does not move the cached pack.
		/// </summary>
		public static float GAME_ROTATION;
		public static float GAME_Y;
		public static float GAME_Z;

		public static float FULL_GAME_TIME = 30.0f;
		public static float MUSIC_VOLUME = 1.0f;

		private const float SPAWN_GIFT_INTERVAL = 2.0f;
		private const float GAME_OVER_WAITING_TIME = 4.0f;
		private const int TOTAL_GRASSES = 4;
		private const float PROGRESS_PER_HIT = 0.2f;

		private enum GAME_STATE
		{
			PLAYING,
			GAMEOVER,
			SLEEP,
		}
		private IPageCenter pageCenter;

		private GameObject gamePack;
		private GameObject coverPack;
		private BoyController boy;
		private List<Pillar> pillars;
		private SafetyNet safetyNet;
		private GrassController[] grasses;
		private Renderer[] renderers;
		private ClimbGameMenuScreen gameMenuScreen;
		private AudioSource sound;

		/// <summary>
		/// Reused for two countdowns: the seconds of play left while PLAYING, then the wait before
		/// leaving while GAMEOVER.
		/// </summary>
		private float gameTimeLeft = FULL_GAME_TIME;
		/// <summary>
		/// Seconds accumulated since the last gift spawn attempt.
		/// </summary>
		private float timeCount = 0.0f;
		private GAME_STATE state = GAME_STATE.SLEEP;

		/// <summary>
		/// Collected gift totals indexed by gift id minus one, so ids 1 to 3 use slots 0 to 2.
		/// </summary>
		private int[] giftCounts;

		public ClimbGamePage(IPageCenter _pageCenter, InputCapturer inputCapturer){
			pageCenter = _pageCenter;

			// The handler is attached to a static event, so it receives every captured input even
			// while this page is asleep.
			InputCapturer.cbf_input += new dele_getInputData (OnClick);

			gameMenuScreen = new ClimbGameMenuScreen (inputCapturer);
			coverPack = GameObject.Find ("CoverPack - Boy");
			coverPack.SetActive (false);

			giftCounts = new int[3];
		}
			
		// 按下按鈕，判斷是否回主畫面
		private void OnClick(InputData inputData){
			if (inputData.inputType == INPUT_TYPE.CLICK_BUTTON) {
				if (inputData.buttonName == "Home - ClimbGame") {
					pageCenter.toPage(PAGE.MAIN);
				}
			}
		}

		public void enter(DataKeeper dataKeeper){
			// 如果沒有遊戲物件則創造
			if (gamePack == null) {
				spawnGamePack ();
			}
				
			// This must come after spawnGamePack, which creates boy, grasses and pillars; on the
			// first entry they would otherwise be null.
			boy.updateTexture (dataKeeper.ResultTexture);
			for(int i = 0; i < TOTAL_GRASSES; i++){
				grasses [i].updateTexture (dataKeeper.ResultTexture);
			}

			for (int i = 0; i < 3; i++) {
				giftCounts [i] = 0;
			}

			// exit disables these colliders, so they are switched back on for the new round.
			for (int i = 0, length = pillars.Count; i < length; i++) {
				pillars [i].showCollider ();
			}
			safetyNet.showCollider ();

			// Clearing leftover gifts first means each round starts with exactly one gift, because
			// the empty pillar always passes the fullness check.
			cancalAllPillarGifts ();

			spawnGiftAtRandomPillar ();
			gameMenuScreen.reset ();
			gameMenuScreen.show ();

			gameTimeLeft = FULL_GAME_TIME;

			boy.respawnAndClearData ();

			sound.Play ();

			state = GAME_STATE.PLAYING;
		}

		private void spawnGamePack(){
			GameObject prefab = Resources.Load<GameObject> ("prefab/Boy GamePack");
			gamePack = GameObject.Instantiate<GameObject> (prefab);
			GameObject trackerGO = GameObject.Find ("ImageTarget - Boy");

			gamePack.transform.parent = trackerGO.transform;
			gamePack.transform.localScale = Vector3.one;
			gamePack.name = "Boy GamePack";
			// Local rotation, so the pack's tilt is relative to the tracker whatever its pose at
			// spawn time.
			gamePack.transform.localRotation = Quaternion.Euler (GAME_ROTATION, 0, 0);
			gamePack.transform.localPosition = new Vector3 (0, GAME_Y, GAME_Z);

			// 角色
			boy = new BoyController (gamePack);

			// 柱子
			preparePillars (gamePack);

			// 地面安全網
			safetyNet = new SafetyNet ();

			// 地上的草組
			grasses = new GrassController[TOTAL_GRASSES];
			for(int i = 0; i < TOTAL_GRASSES; i++){
				grasses [i] = new GrassController (i + 1, gamePack);
			}

			// 取得所有子物件的 Renderer
			renderers = gamePack.GetComponentsInChildren<Renderer> (true);

			sound = ChildFinder.FindChild (gamePack.transform, "Music").GetComponent<AudioSource> ();
			sound.loop = false;
			sound.volume = MUSIC_VOLUME;
		}

		// 準備所有 Pillars
		private void preparePillars(GameObject gamePackGO){
			pillars = new List<Pillar> ();

			// The parameterless GetComponentsInChildren skips inactive objects, so a disabled
			// pillar is not collected.
			Transform[] allTrans = gamePackGO.GetComponentsInChildren<Transform> ();
			for (int i = 0; i < allTrans.Length; i++) {
				// A transform named exactly "Pillar" is excluded, while any longer name with that
				// prefix becomes a pillar.
				if (allTrans [i].name.Length > 6) {	// pillar13 至少7個字
					string strLes6 = allTrans [i].name.Substring (0, 6);
					if (strLes6 == "Pillar") {
						Pillar p = new Pillar (allTrans [i]);
						p.cbf_gotGift += new Pillar.dele_gotGift (OnGotGift);
						pillars.Add (p);
					}
				}
			}
		}

		private void OnGotGift(int giftId){
			// Pillar reports ids 1 to 3, which match the three array slots.
			giftCounts [giftId - 1]++;
			gameMenuScreen.setCount (giftId, giftCounts [giftId - 1]);
		}

		// 主角爬升
		// 主角移動
		// 撿到禮物
		// 遊戲計時停
		public void update(DataKeeper dataKeeper){
			if (state == GAME_STATE.SLEEP) {
				return;
			}

			// 找不到 map 則 Pause 並隱藏遊戲
			if (dataKeeper.NowARTag != AR_TAG.BOY) {
				// When another tag or no tag is tracked, the game freezes: music pauses, renderers
				// hide, and neither timer advances.
				sound.Pause ();
				hide ();
				return;
			}

			show ();

			if (state == GAME_STATE.PLAYING) {
				handlePlaying (dataKeeper.TimePass);
			}
			else if (state == GAME_STATE.GAMEOVER) {
				handleGameOver (dataKeeper.TimePass);
			}
		}

		// 游戲進行中
		private void handlePlaying(float timePass){
			if (!sound.isPlaying) {
				sound.Play ();
			}

			timeCount += timePass;
			// 超過生成禮物的時間
			if (timeCount >= SPAWN_GIFT_INTERVAL) {
				// Resetting to zero instead of subtracting drops the overshoot, so spawn attempts
				// are at least two seconds apart.
				timeCount = 0.0f;
				// 隨機生成一顆禮物
				spawnGiftAtRandomPillar ();
			}

			// A successful ground tap takes over the frame, so the net and pillar checks run only
			// on frames without a move command.
			if (!handleInput ()) {
				// 如果沒有接收到操作則檢查是否掉下去
				if (safetyNet.Captured) {
					boy.respawnAndClearData ();
				}
				// 如果碰到柱子則面向，可以往上爬
				Pillar pil = boy.checkCollisionWithPillar (pillars);
				// 有碰到柱子
				if (pil != null) {
					// The boy faces the pillar base and gets the base-to-top direction as the
					// climb axis.
					boy.faceTarget(pil.Posi, (pil.TopPoint - pil.Posi).normalized);
					// 判斷該柱子是否有禮物
					if (pil.GiftCount > 0) {
						boy.climb ();
					} 
					// 反之則掉下去
					else {
						boy.slideDown();
					}
				}
				// 沒碰到柱子
				else {
					boy.land ();
				}
			}
				
			// This runs on every playing frame, whether or not input was handled.
			boy.update (timePass);
				
			gameTimeLeft -= timePass;
			// Progress rises from 0 to 1. With 12 seconds elapsed, gameTimeLeft is 18, so the
			// value is (30 - 18) / 30 = 0.4.
			gameMenuScreen.setProgress ((FULL_GAME_TIME - gameTimeLeft)/FULL_GAME_TIME);
			if (gameTimeLeft <= 0.0f) {
				showGameOverFX ();
				// From here the same field counts down the wait that handleGameOver checks.
				gameTimeLeft = GAME_OVER_WAITING_TIME;
				state = GAME_STATE.GAMEOVER;
			}
		}

		private void showGameOverFX(){
			GameObject goJGO = GameObject.Find ("ImageTarget - Boy");

			GameObject gameOverPrefab = Resources.Load<GameObject> ("prefab/FX_GameOver");
			GameObject gameOverGO = GameObject.Instantiate<GameObject> (gameOverPrefab);
			gameOverGO.transform.parent = goJGO.transform;
			gameOverGO.transform.localPosition = new Vector3 (0, 0.1f, 0);
			gameOverGO.transform.localScale = Vector3.one;
			gameOverGO.SetActive (true);
			GameObject.Destroy (gameOverGO, 5.0f);
		}

		// 遊戲已經結束
		private void handleGameOver(float timePass){
			gameTimeLeft -= timePass;

			if (gameTimeLeft <= 0.0f) {
				pageCenter.toPage (PAGE.INTRO);
			}
		}

		// 依照點擊畫面，判斷角色是否往該方向移動
		private bool handleInput(){
			if (UnityEngine.Input.GetButtonDown("Fire1")) {
				Ray ray = DataKeeper.ARCam.ScreenPointToRay (UnityEngine.Input.mousePosition);
				RaycastHit hit;
				// 排除判斷Ground外的其他層
				LayerMask tempMask = 1 << LayerMask.NameToLayer ("Ground");

				// Shifting 1 by the layer index builds a mask that only Ground passes. A move is
				// accepted only if the ray hits ground within 1000 units while the boy is grounded
				// and not climbing.
				if(Physics.Raycast(ray, out hit, 1000.0f, tempMask) && boy.grounded() && !boy.Climbing()){
					boy.moveToPoint (hit.point);
					return true;
				}
			}

			return false;
		}

		// 全部柱子取消禮物
		private void cancalAllPillarGifts(){
			for (int i = 0, length = pillars.Count; i < length; i++) {
				pillars [i].cancelGift ();
			}
		}

		// 隨機顯示一顆禮物
		private void spawnGiftAtRandomPillar(){
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
			// can be picked. The list needs at least one pillar.
			int id = Random.Range (0, pillars.Count);
			// 禮物已滿，則不新增，下回合再來
			if (pillars [id].GiftCount < Pillar.ALL_GIFT_KINDS) {
				pillars [id].spawnNewGift ();
			}
		}

		// 頁面關閉
		public void exit(){
			hide ();
			for (int i = 0, length = pillars.Count; i < length; i++) {
				pillars [i].hideCollider ();
			}
			safetyNet.hideCollider ();
			sound.Stop ();

			// SLEEP makes update return at once until the next enter.
			state = GAME_STATE.SLEEP;

			gameMenuScreen.hide ();
		}

		// 隱藏畫面
		private void hide(){
			// 避免重複設置
			if (renderers [0].enabled) {
				// show and hide always switch the whole set together, so the first renderer stands
				// for all of them. This requires a non-empty array.
				for (int i = 0, length = renderers.Length; i < length; i++) {
					renderers [i].enabled = false;
				}
			}
			coverPack.SetActive (false);
		}

		// 顯示畫面
		private void show(){
			// 避免重複設置
			if (!renderers [0].enabled) {
				for (int i = 0, length = renderers.Length; i < length; i++) {
					renderers [i].enabled = true;
				}
			}
			coverPack.SetActive (true);
		}
	}

}
