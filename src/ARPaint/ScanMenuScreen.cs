/*
 * Wraps the scan page UI under the scene object ScanPage. Its only widget, the Home - Scan button,
 * is handed to the shared InputCapturer, and the page starts hidden. show and hide toggle the
 * whole root.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenleVio.Input;

namespace ARPaint
{
    public class ScanMenuScreen
    {
        private ScanMenuScreenUIs UIs;

        public ScanMenuScreen(InputCapturer inputCapturer)
        {
            prepareUIs();
            registerGlobalButtonsClickEvent(inputCapturer);
            // Hiding comes only after the lookups, since GameObject.Find and
            // GetComponentsInChildren skip inactive objects.
            hide();
        }

        private void prepareUIs()
        {
            UIs.rootGO = GameObject.Find("ScanPage");

            Transform[] trans = UIs.rootGO.GetComponentsInChildren<Transform>();
            for (int i = 0 ; i < trans.Length ; ++i) {
                // If no child has this exact name, homeBtn stays null and the registration below
                // receives null.
                if (trans[i].name == "Home - Scan") {
                    UIs.homeBtn = trans[i].GetComponent<Button>();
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

        private struct ScanMenuScreenUIs
        {
            public GameObject rootGO;
            public Button homeBtn;
        }
    }
}
