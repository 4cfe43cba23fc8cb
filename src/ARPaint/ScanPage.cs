/*
 * Guides the scan of a drawing on a boy or girl image target. Each update picks the scan pack for
 * the tracked tag and steps a state machine. The countdown runs only while all aim markers are
 * ready, and a finished countdown opens a portal. Then a portal click or a one-second wait, with
 * the aims still ready, records the target's screen corners and requests a shot from the OpenCV
 * model. The model's completion callback marks the scan done, and the next update copies the
 * texture and moves to the boom page.
 */
using UnityEngine;

namespace ARPaint
{
    public class ScanPage : IPage
    {
        /// <summary>
        /// scanState starts at SCAN_TAG, the enum's first value; exit sets it back, and enter
        /// leaves it as it is.
        /// </summary>
        private enum SCAN_STATE { SCAN_TAG, TRIGGER_PORTAL, GENERATE_TEXTURE, DONE }
        private const float WAITING_PORTAL_TIME = 1;

        private IPageCenter pageCenter;
        private IOpenCVModel openCVModel;
        private ARScanPack[] arScanPack;
        private ARScanPack activePack;
        private SCAN_STATE scanState;
        private ScanMenuScreen scanMenuScreen;

        private float waitPortalTime = WAITING_PORTAL_TIME;

        public ScanPage(IPageCenter _pageCenter, IOpenCVModel _openCVModel, ZenleVio.Input.InputCapturer inputCapturer)
        {
            pageCenter = _pageCenter;

            openCVModel = _openCVModel;
            // The callback only sets DONE, and only while a shot is awaited; the texture is read
            // and the page changed on the next update.
            openCVModel.registerCompleteEvent(OnTextureIsCreated);

            // Clicks arrive through the static input event even when this page is not current;
            // only this page's home button name is acted on.
            ZenleVio.Input.InputCapturer.cbf_input += OnClick;

            scanMenuScreen = new ScanMenuScreen(inputCapturer);

            arScanPack = new ARScanPack[2];
            arScanPack[(int)AR_TAG.BOY] = new ARScanPack("ImageTarget - Boy");
            arScanPack[(int)AR_TAG.GIRL] = new ARScanPack("ImageTarget - Girl");
        }

        private void OnTextureIsCreated()
        {
            if (scanState == SCAN_STATE.GENERATE_TEXTURE)
                scanState = SCAN_STATE.DONE;
        }

        private void OnClick(ZenleVio.Input.InputData inputData)
        {
            if (inputData.inputType == ZenleVio.Input.INPUT_TYPE.CLICK_BUTTON)
            {
                if (inputData.buttonName == "Home - Scan")
                {
                    pageCenter.toPage(PAGE.MAIN);
                }
            }
        }

        public void enter(DataKeeper dataKeeper)
        {
            waitPortalTime = WAITING_PORTAL_TIME;
            scanMenuScreen.show();
        }

        public void update(DataKeeper dataKeeper)
        {
            // Losing the tag turns everything off and rewinds both countdowns but keeps scanState,
            // so a scan in the portal stage resumes there when a target reappears.
            if (dataKeeper.NowARTag == AR_TAG.NONE)
            {
                turnOffAllPack();
                return;
            }
            
            activePack = arScanPack[(int)dataKeeper.NowARTag];

            if (scanState == SCAN_STATE.SCAN_TAG)
            {
                activePack.updateAim();
                if (activePack.allAimsReady())
                {
                    // startCount is called on every ready frame, and any frame with an unready aim
                    // stops and rewinds the countdown, so the aims must stay ready for the whole
                    // clip.
                    activePack.countDown.startCount();
                }
                else
                {
                    activePack.countDown.stopCount();
                }
                activePack.countDown.update(dataKeeper.TimePass);

                if (activePack.countDown.isDone())
                {
                    scanState = SCAN_STATE.TRIGGER_PORTAL;
                }
            }
            else if (scanState == SCAN_STATE.TRIGGER_PORTAL)
            {
                activePack.turnOnPortal();
                activePack.updateAim();

                if (activePack.allAimsReady())
                {
                    // The click is tested first; when it hits, short-circuiting skips
                    // isPortalDone, so the wait does not advance that frame. With 0.02-second
                    // frames and no click, the wait ends after 50 ready frames.
                    if (isPortalBeClicked() || isPortalDone( dataKeeper.TimePass ))
                    {
                        activePack.turnOffPortal();
                        activePack.turnOffAllAims();

                        storeCornersInfo(dataKeeper);
                        generateTexture(dataKeeper);

                        // GENERATE_TEXTURE has no branch of its own; it waits for
                        // OnTextureIsCreated to set DONE.
                        scanState = SCAN_STATE.GENERATE_TEXTURE;
                    }
                }
            }
            else if (scanState == SCAN_STATE.DONE)
            {
                // Later pages read the scan from the shared DataKeeper as ResultTexture.
                dataKeeper.ResultTexture = openCVModel.ResultTexture;
                pageCenter.toPage(PAGE.BOOM);
            }
        }

        private bool isPortalDone(float timePass)
        {
            waitPortalTime -= timePass;
            if (waitPortalTime <= 0) return true;
            return false;
        }

        private bool isPortalBeClicked()
        {
            if (Input.GetButtonDown("Fire1"))
            {
                Ray ray = DataKeeper.ARCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.name == "PortalGate")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void storeCornersInfo(DataKeeper dataKeeper)
        {
            Vector3 leftBtmScreenPosi, rightBtmScreenPosi, rightTopScreenPosi, leftTopScreenPosi;
            // Vuforia screen position origin is at left bottom
            activePack.getCornersInScreenCoordinate(
                out leftBtmScreenPosi, out rightBtmScreenPosi, out rightTopScreenPosi, out leftTopScreenPosi
            );
            // convert to Unity screen position
            leftBtmScreenPosi.y = Screen.height - leftBtmScreenPosi.y;
            rightBtmScreenPosi.y = Screen.height - rightBtmScreenPosi.y;
            rightTopScreenPosi.y = Screen.height - rightTopScreenPosi.y;
            leftTopScreenPosi.y = Screen.height - leftTopScreenPosi.y;

            // Each y was flipped as height minus y: on a 1920-pixel-high screen, 100 becomes 1820.
            dataKeeper.setCorners(leftBtmScreenPosi, rightBtmScreenPosi, rightTopScreenPosi, leftTopScreenPosi);
        }

        private void generateTexture(DataKeeper dataKeeper)
        {
            openCVModel.takeShot(dataKeeper);
        }

        public void exit()
        {
            scanMenuScreen.hide();

            scanState = SCAN_STATE.SCAN_TAG;
            turnOffAllPack();
        }

        private void turnOffAllPack()
        {
            arScanPack[(int)AR_TAG.BOY].turnOffPortal();
            arScanPack[(int)AR_TAG.GIRL].turnOffPortal();
            arScanPack[(int)AR_TAG.BOY].turnOffAllAims();
            arScanPack[(int)AR_TAG.GIRL].turnOffAllAims();
            arScanPack[(int)AR_TAG.BOY].countDown.stopCount();
            arScanPack[(int)AR_TAG.GIRL].countDown.stopCount();
        }
    }
}
