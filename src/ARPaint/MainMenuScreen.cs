/*
 * Wraps the main menu UI under the scene object named MainPage. The constructor finds child
 * widgets by exact name and hands the Start button to the shared InputCapturer. It wires Help,
 * Close and Download locally and starts with the help panel hidden. Help opens the help screen,
 * Close hides it, and Download opens the paper download page through Application.OpenURL. show and
 * hide toggle the whole root.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenleVio.Input;

namespace ARPaint
{
    public class MainMenuScreen
    {
        private MainMenuScreenUIs UIs;

        /// <summary>
        /// Order matters: prepareUIs must fill UIs before either registration step reads its
        /// buttons, and OnHideHelp needs helpScreenGO set.
        /// </summary>
        public MainMenuScreen(InputCapturer inputCapturer)
        {
            prepareUIs();
            registerGlobalButtonsClickEvent(inputCapturer);
            registerLocalButtonsClickEvent();
            OnHideHelp();
        }

        private void prepareUIs()
        {
            // GameObject.Find returns only active objects, so if MainPage is missing or inactive,
            // rootGO is null and the next line throws.
            UIs.rootGO = GameObject.Find("MainPage");

            // Without includeInactive, children under an inactive parent are skipped and stay
            // unassigned; the result also includes the root itself.
            Transform[] trans = UIs.rootGO.GetComponentsInChildren<Transform>();
            // Matching is by exact name; if several children share a name, the last one visited
            // wins.
            for (int i = 0 ; i < trans.Length ; ++i) {
                if (trans[i].name == "Start") {
                    UIs.startTran = trans[i];
                    UIs.startBtn = trans[i].GetComponent<Button>();
                }
                else if (trans[i].name == "Help") {
                    UIs.helpTran = trans[i];
                    UIs.helpBtn = trans[i].GetComponent<Button>();
                    UIs.helpGO = trans[i].gameObject;
                }
                else if (trans[i].name == "Help Screen") {
                    UIs.helpScreenGO = trans[i].gameObject;
                }
                else if (trans[i].name == "Close") {
                    UIs.closeBtn = trans[i].GetComponent<Button>();
                }
                else if (trans[i].name == "Download") {
                    UIs.downloadBtn = trans[i].GetComponent<Button>();
                }
            }
        }

        private void registerGlobalButtonsClickEvent(InputCapturer inputCapturer)
        {
            // Start clicks are not handled here but by the InputCapturer, unlike Help, Close and
            // Download, which are wired below.
            inputCapturer.registerButtonInput(UIs.startBtn);
        }

        private void registerLocalButtonsClickEvent()
        {
            UIs.helpBtn.onClick.AddListener (OnShowHelp);
            UIs.closeBtn.onClick.AddListener (OnHideHelp);
            UIs.downloadBtn.onClick.AddListener (OnDownload);
        }

        private void hideHelpButton()
        {
            UIs.helpGO.SetActive (false);
        }

        private void OnShowHelp()
        {
            UIs.helpScreenGO.SetActive (true);
        }

        private void OnHideHelp()
        {
            UIs.helpScreenGO.SetActive (false);
        }

        private void OnDownload()
        {
            Application.OpenURL(DEF_SYSTEM.DOWNLOAD_PAPER_URL);
        }

        public void show()
        {
            UIs.rootGO.SetActive (true);
        }

        public void hide()
        {
            UIs.rootGO.SetActive (false);
        }

        /// <summary>
        /// Kept as a field, so prepareUIs writes straight into it; any widget not found stays null.
        /// </summary>
        private struct MainMenuScreenUIs
        {
            public GameObject rootGO;
            public Transform startTran;
            public Button startBtn;
            public Transform helpTran;
            public Button helpBtn;
            public GameObject helpGO;
            public GameObject helpScreenGO;
            public Button closeBtn;
            public Button downloadBtn;
        }
    }
}
