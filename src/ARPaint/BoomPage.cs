/*
 * A short transition page. On enter it spawns a Boom prefab above the image target matching the
 * current AR tag and picks the game page for that tag. It switches to that page when a 1.0 timer,
 * advanced by update, calls back.
 */
using UnityEngine;

namespace ARPaint
{
    public class BoomPage : IPage
    {
        IPageCenter pageCenter;

        Timer delay;
        PAGE nextPage;
                
        public BoomPage(IPageCenter _pageCenter)
        {
            pageCenter = _pageCenter;
        }
                
        public void enter(DataKeeper dataKeeper)
        {
            Transform posiTran = null;
            // With tag NONE neither branch runs: the prefab gets no parent, and nextPage keeps its
            // previous value.
            if(dataKeeper.NowARTag == AR_TAG.BOY)
            {
                nextPage = PAGE.CLIMB_GAME;
                posiTran = GameObject.Find("ImageTarget - Boy").transform;
            }
            else if(dataKeeper.NowARTag == AR_TAG.GIRL)
            {
                nextPage = PAGE.MUSIC_GAME;
                posiTran = GameObject.Find("ImageTarget - Girl").transform;
            }

            showBoom(posiTran);            

            delay = new Timer(1.0f, false, OnNextPage);
        }

        public void update(DataKeeper dataKeeper)
        {
            delay.update(dataKeeper.TimePass);
        }

        void showBoom(Transform parentTran)
        {
            GameObject sampleGO = Resources.Load<GameObject>("prefab/Boom");
            GameObject showGO = GameObject.Instantiate(sampleGO);
            showGO.transform.parent = parentTran;
            showGO.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);

            // Scheduled for destruction after 5 seconds, independent of the page change.
            GameObject.Destroy(showGO, 5.0f);
        }

        void OnNextPage()
        {
            pageCenter.toPage(nextPage);
        }                

        public void exit()
        {
        }
    }
}
