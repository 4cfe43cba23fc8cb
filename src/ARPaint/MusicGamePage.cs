/*
 * Runs the tap-to-the-beat music game on the girl image target. The first enter spawns the prefab
 * pack under the target. Every enter retextures the girls and grasses with the scanned result,
 * resets the DJ and the menu, and starts a two-second get-ready wait. While the girl tag is
 * tracked, each update steps a state machine: the wait starts the music, playing feeds the music
 * time to the DJ and checks taps against ripe nodes, and the song's end shows an effect and, two
 * seconds later, returns to the intro page. Losing the tag pauses and hides everything, and exit
 * stops the music and puts the page to sleep.
 */
using UnityEngine;

namespace ARPaint
{
    public class MusicGamePage : IPage
    {
        private enum GAME_STATE { GET_READY, PLAYING, GAMEOVER, SLEEP }
        
        /// <summary>
        /// These place the spawned pack relative to the image target. They are read only in
        /// spawnGamePack, so changes after the first enter do not move the existing pack.
        /// </summary>
        public static float GAME_ROTATION;
        public static float GAME_Y;
        public static float GAME_Z;
        public static float MUSIC_VOLUME = 1;
        private const int TOTAL_GIRLS = 8;
        private const int TOTAL_GRASSES = 3;
        private const float WAITING_GAME_START_TIME = 2;
        private const float GAME_OVER_WAITING_TIME = 2;
        private const float PROGRESS_PER_HIT = 0.05f;

        private IPageCenter pageCenter;
        private GameObject gamePack;
        private GameObject coverPack;
        private GirlController[] girls;
        private GrassController[] grasses;
        private Renderer[] renderers;
        private MusicGameMenuScreen gameMenuScreen;

        private AudioSource sound;
        private float gameTimeLeft = WAITING_GAME_START_TIME;
        private float musicTime;
        private DJ dj;
        /// <summary>
        /// Replaced by GET_READY on every enter.
        /// </summary>
        private GAME_STATE state = GAME_STATE.PLAYING;
        private int nodeCount;

        public MusicGamePage(IPageCenter _pageCenter, ZenleVio.Input.InputCapturer inputCapturer)
        {
            pageCenter = _pageCenter;
            // Subscribed to the static input event for the page's lifetime, so clicks arrive even
            // while another page is current; only this page's own home button name is acted on.
            ZenleVio.Input.InputCapturer.cbf_input += OnClick;

            gameMenuScreen = new MusicGameMenuScreen(inputCapturer);

            coverPack = GameObject.Find("CoverPack - Girl");
            coverPack.SetActive(false);
        }

        private void OnClick(ZenleVio.Input.InputData inputData)
        {
            if (inputData.inputType == ZenleVio.Input.INPUT_TYPE.CLICK_BUTTON)
            {
                if (inputData.buttonName == "Home - MusicGame")
                {
                    pageCenter.toPage(PAGE.MAIN);
                }
            }
        }

        public void enter(DataKeeper dataKeeper)
        {
            // Spawning happens once; later enters reuse the pack and only reset its contents.
            if (gamePack == null)
                spawnGamePack();
            
            for (int i = 0; i < TOTAL_GIRLS; i++)
            {
                girls[i].updateTexture(dataKeeper.ResultTexture);
                girls[i].reset();
                girls[i].showCollider();
            }
            for (int i = 0; i < TOTAL_GRASSES; i++)
            {
                grasses[i].updateTexture(dataKeeper.ResultTexture);
            }

            dj.reset();
            gameMenuScreen.reset();
            gameMenuScreen.show();

            // spawnGamePack set musicTime to the clip length; zeroing it here keeps the
            // end-of-song test from firing on the first playing frame.
            gameTimeLeft = WAITING_GAME_START_TIME;
            musicTime = 0;
            nodeCount = 0;
            state = GAME_STATE.GET_READY;
        }

        private void spawnGamePack()
        {
            GameObject res = Resources.Load<GameObject>("prefab/Girl GamePack");
            gamePack = GameObject.Instantiate(res);

            GameObject imageTarget = GameObject.Find("ImageTarget - Girl");
            gamePack.transform.parent = imageTarget.transform;
            gamePack.transform.localScale = Vector3.one;
            gamePack.name = "Girl GamePack";
            // Local rotation, so the tilt is relative to the image target whatever its current
            // orientation.
            gamePack.transform.localRotation = Quaternion.Euler(GAME_ROTATION, 0, 0);
            gamePack.transform.localPosition = new Vector3(0, GAME_Y, GAME_Z);
            
            girls = new GirlController[TOTAL_GIRLS];
            for (int i = 0; i < TOTAL_GIRLS; i++)
            {
                girls[i] = new GirlController(i + 1, gamePack);
                girls[i].cbf_successHit += OnSuccessHit;
            }

            grasses = new GrassController[TOTAL_GRASSES];
            for (int i = 0; i < TOTAL_GRASSES; i++)
                grasses[i] = new GrassController(i + 1, gamePack);

            // The DJ is given the image target's x scale, not the pack's.
            dj = new DJ(gamePack, imageTarget.transform.localScale.x);

            sound = ChildFinder.FindChild(gamePack.transform, "Music").GetComponent<AudioSource>();
            // Without looping, isPlaying turns false at the clip end, and the music time then
            // stays near the length so the end test can fire.
            sound.loop = false;
            sound.volume = MUSIC_VOLUME;
            musicTime = sound.clip.length;

            renderers = gamePack.GetComponentsInChildren<Renderer>(true);
        }

        private void OnSuccessHit()
        {
            gameMenuScreen.addProgress(PROGRESS_PER_HIT);
        }

        public void update(DataKeeper dataKeeper)
        {
            if (state == GAME_STATE.SLEEP) return;

            // Any other tag, including none, returns before the state handlers, so the get-ready
            // and game-over waits only count down while the girl target is tracked.
            if (dataKeeper.NowARTag != AR_TAG.GIRL)
            {
                sound.Pause();
                hide();
                return;
            }
            show();

            if (state == GAME_STATE.GET_READY)
                handleGameReady(dataKeeper.TimePass);
            else if (state == GAME_STATE.PLAYING)
                handlePlaying(dataKeeper.TimePass);
            else if (state == GAME_STATE.GAMEOVER)
                handleGameOver(dataKeeper.TimePass);
        }

        private void handleGameReady(float timePass)
        {
            gameTimeLeft -= timePass;
            if (gameTimeLeft <= 0)
            {
                sound.Play();
                state = GAME_STATE.PLAYING;
            }
        }

        private void handlePlaying(float timePass)
        {
            if (!sound.isPlaying)
            {
                // Play is called again only when the audio stopped more than a second before the
                // end, as after a pause for a lost tag; near the end it is left stopped.
                if (Mathf.Abs(musicTime - sound.clip.length) > 1)
                    sound.Play();
            }

            // musicTime only moves forward and keeps the furthest position reached; the DJ, the
            // progress bar and the end test all read it.
            if (musicTime < sound.time) musicTime = sound.time;

            handleInput();

            dj.update(musicTime);

            for (int i = 0; i < TOTAL_GIRLS; i++)
                girls[i].update(timePass);

            // Progress follows the song position: 30 seconds into a 120-second clip shows 0.25.
            gameMenuScreen.setProgress(musicTime / sound.clip.length);

            // The song counts as over once musicTime is within half a second of the clip length
            // and some playback has happened.
            if (Mathf.Abs(musicTime - sound.clip.length) <= 0.5f && musicTime > 0)
            {
                gameMenuScreen.setProgress(1);

                showGameOverFX();
                gameTimeLeft = GAME_OVER_WAITING_TIME;
                state = GAME_STATE.GAMEOVER;
            }
        }

        private void handleInput()
        {
            if (Input.GetButtonDown("Fire1"))
            {
                Ray ray = DataKeeper.ARCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Taps are matched by collider name, Girl1 to Girl8, which maps back to the
                // zero-based index passed to the DJ; a tap that hits nothing named like that does
                // nothing.
                if (Physics.Raycast(ray, out hit))
                {
                    for (int i = 0; i < TOTAL_GIRLS; i++)
                    {
                        if (hit.collider.name == "Girl" + (i + 1).ToString())
                        {
                            // The girl is told about the tap either way; only a success raises the
                            // count.
                            bool isSuccess = dj.tryHitRipeNode(i);

                            girls[i].tapped(isSuccess);

                            if (isSuccess)
                            {
                                nodeCount++;
                                gameMenuScreen.setCount(nodeCount);
                            }
                        }
                    }
                }
            }
        }

        private void showGameOverFX()
        {
            GameObject imageTarget = GameObject.Find("ImageTarget - Girl");
            GameObject res = Resources.Load<GameObject>("prefab/FX_GameOver");

            GameObject child = GameObject.Instantiate(res);
            child.transform.parent = imageTarget.transform;
            child.transform.localPosition = new Vector3(0, 0.1f, 0);
            child.transform.localScale = Vector3.one;
            child.SetActive(true);

            // Each game-over effect removes itself after 5 seconds.
            GameObject.Destroy(child, 5);
        }

        private void handleGameOver(float timePass)
        {
            gameTimeLeft -= timePass;
            if (gameTimeLeft <= 0)
            {
                // toPage calls exit on this page, which sets SLEEP and stops further updates.
                pageCenter.toPage(PAGE.INTRO);
            }
        }

        public void exit()
        {
            hide();

            for (int i = 0; i < TOTAL_GIRLS; i++)
                girls[i].hideCollider();
            sound.Stop();
            
            // SLEEP makes update return at once until the next enter.
            state = GAME_STATE.SLEEP;

            gameMenuScreen.hide();
        }

        private void hide()
        {
            // Only the first renderer is checked, because all of them are toggled together; this
            // skips the loop on frames where nothing changes.
            if (renderers[0].enabled)
                for (int i = 0, max = renderers.Length; i < max; i++)
                    renderers[i].enabled = false;

            dj.hideNodes();
            
            coverPack.SetActive(false);
        }

        private void show()
        {
            if (!renderers[0].enabled)
                for (int i = 0, max = renderers.Length; i < max; i++)
                    renderers[i].enabled = true;

            dj.showNodes();
            
            coverPack.SetActive(true);
        }
    }
}
