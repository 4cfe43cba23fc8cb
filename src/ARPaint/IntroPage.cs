/*
 * Shows the intro screen for whichever character tag is tracked on entry, and returns to the main
 * page when the home or game-over button is clicked.
 */
using UnityEngine;
using ZenleVio.Input;

namespace ARPaint{
	public class IntroPage : IPage {

		private IPageCenter pageCenter;

		// 介紹內容
		private IntroMenuScreen introMenuScreen;

		public IntroPage(IPageCenter _pageCenter, InputCapturer inputCapturer){
			pageCenter = _pageCenter;

			InputCapturer.cbf_input += new dele_getInputData (OnClick);

			introMenuScreen = new IntroMenuScreen (inputCapturer);
		}

		// 按下按鈕，回主畫面
		private void OnClick(InputData inputData){
			if (inputData.inputType == INPUT_TYPE.CLICK_BUTTON) {
				if (inputData.buttonName == "Home - Intro") {
					pageCenter.toPage(PAGE.MAIN);
				}
				else if (inputData.buttonName == "Gameover") {
					pageCenter.toPage(PAGE.MAIN);
				}
			}
		}

		public void enter(DataKeeper dataKeeper){
			// With neither the boy nor the girl tagged, pickSubject is not called before the
			// screen is shown.
			if (dataKeeper.NowARTag == AR_TAG.BOY) {
				introMenuScreen.pickSubject (INTRO_SUBJECT.BOY);
			}
			else if (dataKeeper.NowARTag == AR_TAG.GIRL) {
				introMenuScreen.pickSubject (INTRO_SUBJECT.GIRL);
			}

			introMenuScreen.show ();
		}

		public void update(DataKeeper dataKeeper){

		}

		public void exit(){
			introMenuScreen.hide ();
		}

	}
}
