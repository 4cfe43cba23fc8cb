/*
 * Owns one instance of each page, indexed by the PAGE value cast to int, and tracks the current
 * page. The constructor builds them all and enters the main page. update forwards each frame to
 * the current page, and toPage exits the old page before entering the new one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARPaint
{
    public class PageDispatcher : IPageCenter
    {
        private DataKeeper dataKeeper;
        private IPage[] pages;
        private IPage nowPage;

        public PageDispatcher( ZenleVio.Input.InputCapturer inputCapturer, DataKeeper _dataKeeper, IOpenCVModel openCVModel)
        {
            dataKeeper = _dataKeeper;

            // Six slots; every PAGE value used below must cast to an index inside them.
            pages = new IPage[6];
            pages[(int)PAGE.MAIN] = new MainPage(this, inputCapturer);
            pages[(int)PAGE.SCAN] = new ScanPage(this, openCVModel, inputCapturer);
            pages[(int)PAGE.BOOM] = new BoomPage(this);
            pages[(int)PAGE.CLIMB_GAME] = new ClimbGamePage(this, inputCapturer);
            pages[(int)PAGE.MUSIC_GAME] = new MusicGamePage(this, inputCapturer);
            pages[(int)PAGE.INTRO] = new IntroPage(this, inputCapturer);
            
            nowPage = pages[(int)PAGE.MAIN];
            nowPage.enter(dataKeeper);
        }

        public void update()
        {
            nowPage.update(dataKeeper);
        }

        public void toPage(PAGE dest)
        {
            IPage destPage = pages[(int)dest];
            // Asking for the current page again is ignored, so it is neither exited nor
            // re-entered.
            if (destPage == nowPage) return;

            nowPage.exit();

            nowPage = destPage;
            nowPage.enter(dataKeeper);
        }
    }
}
