/*
 * Wraps the music game UI under the scene object MusicGamePage. It holds a home button passed to
 * the shared InputCapturer, a fill Image used as a progress bar, and a Text showing a count. The
 * constructor finds these by exact child name and leaves the page hidden. reset zeroes both
 * displays, addProgress and setProgress move the bar, and setCount rewrites the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenleVio.Input;

namespace ARPaint
{
    public class MusicGameMenuScreen
    {
        private MusicGameMenuScreenUIs UIs;

        public MusicGameMenuScreen(InputCapturer inputCapturer)
        {
            prepareUIs();
            registerGlobalButtonsClickEvent(inputCapturer);
            // Hiding comes after the lookups because GameObject.Find and GetComponentsInChildren
            // skip inactive objects.
            hide();
        }

        private void prepareUIs()
        {
            UIs.rootGO = GameObject.Find("MusicGamePage");

            Transform[] trans = UIs.rootGO.GetComponentsInChildren<Transform>();
            for (int i = 0 ; i < trans.Length ; ++i) {
                if (trans[i].name == "Home - MusicGame") {
                    UIs.homeBtn = trans[i].GetComponent<Button>();
                }
                else if (trans[i].name == "Progress") {
                    UIs.progress = trans[i].GetComponent<Image>();
                }
                else if (trans[i].name == "Count") {
                    UIs.count = trans[i].GetComponent<Text>();
                }
            }
        }

        private void registerGlobalButtonsClickEvent(InputCapturer inputCapturer)
        {
            inputCapturer.registerButtonInput(UIs.homeBtn);
        }

        public void show()
        {
            UIs.rootGO.SetActive (true);
        }

        public void hide()
        {
            UIs.rootGO.SetActive (false);
        }

        public void reset()
        {
            UIs.progress.fillAmount = 0f;
            // Uses the same ": N" label format as setCount.
            UIs.count.text = ": 0";
        }

        public void addProgress(float segment)
        {
            // Clamped to 0..1, so adding 0.3 to 0.8 gives 1, not 1.1; a negative segment lowers
            // the bar but not below 0.
            UIs.progress.fillAmount = Mathf.Clamp01 (UIs.progress.fillAmount + segment);
        }

        public void setProgress(float percent)
        {
            // Unlike addProgress, the value is not clamped here; fillAmount uses a 0..1 scale, so
            // half is 0.5.
            UIs.progress.fillAmount = percent;
        }

        public void setCount(int count)
        {
            UIs.count.text = ": " + count.ToString();
        }

        private struct MusicGameMenuScreenUIs
        {
            public GameObject rootGO;
            public Button homeBtn;
            public Image progress;
            public Text count;
        }
    }
}
