/*
 * Wraps the climb game's UI page. Its home button, progress image and three count labels are found
 * once by child name and kept in a private struct. The constructor finds the root, registers the
 * home button with the shared input capturer, and only then hides the page. The show, hide and
 * setter methods then act on those stored references without null checks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ARPaint
{
    public class ClimbGameMenuScreen
    {
        private struct ClimbGameMenuScreenUIs
        {
            public GameObject rootGO;
            public Button homeBtn;
            public Image progress;
            public Text[] count;
        }

        private ClimbGameMenuScreenUIs UIs;
        
        public ClimbGameMenuScreen(ZenleVio.Input.InputCapturer inputCapturer)
        {
            prepareUIs();
            registerGlobalButtonsClickEvent(inputCapturer);
            // Hiding must come last, because GameObject.Find and the default
            // GetComponentsInChildren only see active objects.
            hide();
        }

        private void prepareUIs()
        {
            UIs.rootGO = GameObject.Find("ClimbGamePage");

            Transform[] transforms = UIs.rootGO.GetComponentsInChildren<Transform>();
            UIs.count = new Text[3];
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].name == "Home - ClimbGame")
                {
                    UIs.homeBtn = transforms[i].GetComponent<Button>();
                }
                else if (transforms[i].name == "Progress")
                {
                    UIs.progress = transforms[i].GetComponent<Image>();
                }
                else if (transforms[i].name == "Count1")
                {
                    UIs.count[0] = transforms[i].GetComponent<Text>();
                }
                else if (transforms[i].name == "Count2")
                {
                    UIs.count[1] = transforms[i].GetComponent<Text>();
                }
                else if (transforms[i].name == "Count3")
                {
                    UIs.count[2] = transforms[i].GetComponent<Text>();
                }
            }
        }

        private void registerGlobalButtonsClickEvent(ZenleVio.Input.InputCapturer inputCapturer)
        {
            inputCapturer.registerButtonInput(UIs.homeBtn);
        }

        public void show()
        {
            UIs.rootGO.SetActive(true);
        }
        public void hide()
        {
            UIs.rootGO.SetActive(false);
        }

        public void reset()
        {
            UIs.progress.fillAmount = 0;

            UIs.count[0].text = ": 0";
            UIs.count[1].text = ": 0";
            UIs.count[2].text = ": 0";
        }

        public void addProgress(float segment)
        {
            // The clamp makes repeated segments saturate: a fill of 0.95 plus a segment of 0.1
            // gives 1, not 1.05.
            UIs.progress.fillAmount = Mathf.Clamp01(UIs.progress.fillAmount + segment);
        }

        public void setProgress(float percent)
        {
            // Unlike addProgress, no clamp is applied here.
            UIs.progress.fillAmount = percent;
        }

        public void setCount(int giftId, int count)
        {
            // giftId is 1-based, so ids 1, 2 and 3 map to Count1, Count2 and Count3; any other id
            // falls outside the three-element array.
            UIs.count[giftId - 1].text = ": " + count.ToString();
        }
    }
}
