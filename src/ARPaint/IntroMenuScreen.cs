/*
 * Runs the two-page intro screen for either the boy or the girl subject. Construction finds the
 * page, its buttons and its four page objects by child name, registers the home and game-over
 * buttons with the shared input capturer, wires prev and next as local listeners, and hides the
 * page. pickSubject chooses which pair of page objects is visible and rewinds to page 1. Prev and
 * next then swap within that pair, and refreshButtons sets the buttons from nowPage and
 * totalPages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ARPaint
{
    public class IntroMenuScreen
    {
        private struct IntroMenuScreenUIs
        {
            public GameObject rootGO;
            public Button homeBtn, prevBtn, nextBtn, gameoverBtn;

            public GameObject boy1ScreenGO;
            public GameObject boy2ScreenGO;
            public GameObject girl1ScreenGO;
            public GameObject girl2ScreenGO;
        }

        private const int BOY_TOTAL_PAGES = 2;
        private const int GIRL_TOTAL_PAGES = 2;
        
        private IntroMenuScreenUIs UIs;
        private INTRO_SUBJECT subject;

        private int totalPages = BOY_TOTAL_PAGES;
        private int nowPage = 1;

        public IntroMenuScreen(ZenleVio.Input.InputCapturer inputCapturer)
        {
            prepareUIs();
            registerGlobalButtonsClickEvent(inputCapturer);
            registerLocalButtonsClickEvent();
            hide();
        }

        private void prepareUIs()
        {
            // GameObject.Find and the default child search only see active objects, so the page
            // and all its page objects must be active when this runs, before the constructor hides
            // them.
            UIs.rootGO = GameObject.Find("IntroPage");

            Transform[] transforms = UIs.rootGO.GetComponentsInChildren<Transform>();

            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].name == "Home - Intro")
                {
                    UIs.homeBtn = transforms[i].GetComponent<Button>();
                }
                else if (transforms[i].name == "Prev")
                {
                    UIs.prevBtn = transforms[i].GetComponent<Button>();
                }
                else if (transforms[i].name == "Next")
                {
                    UIs.nextBtn = transforms[i].GetComponent<Button>();
                }
                else if (transforms[i].name == "Gameover")
                {
                    UIs.gameoverBtn = transforms[i].GetComponent<Button>();
                }
                else if (transforms[i].name == "Boy 1")
                {
                    UIs.boy1ScreenGO = transforms[i].gameObject;
                }
                else if (transforms[i].name == "Boy 2")
                {
                    UIs.boy2ScreenGO = transforms[i].gameObject;
                }
                else if (transforms[i].name == "Girl 1")
                {
                    UIs.girl1ScreenGO = transforms[i].gameObject;
                }
                else if (transforms[i].name == "Girl 2")
                {
                    UIs.girl2ScreenGO = transforms[i].gameObject;
                }
            }

            // Prev is hidden here, and refreshButtons does not change it.
            UIs.prevBtn.gameObject.SetActive(false);
        }

        private void registerGlobalButtonsClickEvent(ZenleVio.Input.InputCapturer inputCapturer)
        {
            // Home and game-over go to the shared capturer, matching pages that react to capturer
            // input by button name; prev and next only change state inside this screen.
            inputCapturer.registerButtonInput(UIs.homeBtn);
            inputCapturer.registerButtonInput(UIs.gameoverBtn);
        }

        private void registerLocalButtonsClickEvent()
        {
            UIs.prevBtn.onClick.AddListener(OnPrev);
            UIs.nextBtn.onClick.AddListener(OnNext);
        }

        private void OnPrev()
        {
            // With two pages, going back from page 2 gives min(1, 1) = 1; page 1 of the current
            // subject is then shown whatever nowPage became.
            nowPage = Mathf.Min(nowPage - 1, 1);
            refreshButtons();

            if (subject == INTRO_SUBJECT.BOY)
            {
                UIs.boy1ScreenGO.SetActive(true);
                UIs.boy2ScreenGO.SetActive(false);
            }
            else
            {
                UIs.girl1ScreenGO.SetActive(true);
                UIs.girl2ScreenGO.SetActive(false);
            }
        }

        private void OnNext()
        {
            // With two pages, going forward from page 1 gives max(2, 2) = 2, so next hides and
            // game-over appears; page 2 of the current subject is then shown.
            nowPage = Mathf.Max(nowPage + 1, totalPages);
            refreshButtons();

            if (subject == INTRO_SUBJECT.BOY)
            {
                UIs.boy1ScreenGO.SetActive(false);
                UIs.boy2ScreenGO.SetActive(true);
            }
            else
            {
                UIs.girl1ScreenGO.SetActive(false);
                UIs.girl2ScreenGO.SetActive(true);
            }
        }

        private void refreshButtons()
        {
            // For two pages, page 1 shows next only and page 2 shows game-over only.
            UIs.nextBtn.gameObject.SetActive(nowPage < totalPages);
            UIs.gameoverBtn.gameObject.SetActive(nowPage > 1);
        }

        public void pickSubject(INTRO_SUBJECT subj)
        {
            subject = subj;

            // All four page objects are set explicitly so a page from the other subject does not
            // stay visible; a value other than BOY or GIRL changes no objects but still resets to
            // page 1.
            if (subj == INTRO_SUBJECT.BOY)
            {
                totalPages = BOY_TOTAL_PAGES;
                UIs.boy1ScreenGO.SetActive(true);
                UIs.boy2ScreenGO.SetActive(false);
                UIs.girl1ScreenGO.SetActive(false);
                UIs.girl2ScreenGO.SetActive(false);
            }
            else if (subj == INTRO_SUBJECT.GIRL)
            {
                totalPages = GIRL_TOTAL_PAGES;
                UIs.boy1ScreenGO.SetActive(false);
                UIs.boy2ScreenGO.SetActive(false);
                UIs.girl1ScreenGO.SetActive(true);
                UIs.girl2ScreenGO.SetActive(false);
            }
            
            nowPage = 1;
            refreshButtons();
        }

        public void show()
        {
            UIs.rootGO.SetActive(true);
        }
        public void hide()
        {
            UIs.rootGO.SetActive(false);
        }
    }
}
