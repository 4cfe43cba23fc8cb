/*
 * Shows the main menu while active and moves to the scan page when Start is clicked.
 */
using UnityEngine;
using ZenleVio.Input;

namespace ARPaint{
	public class MainPage : IPage {

		private IPageCenter pageCenter;

		private MainMenuScreen mainMenuScreen;

		public MainPage(IPageCenter _pageCenter, InputCapturer inputCapturer){
			pageCenter = _pageCenter;

			// The handler is attached to a static event, so it reacts to clicks even when this
			// page is not current.
			InputCapturer.cbf_input += new dele_getInputData (OnClick);

			mainMenuScreen = new MainMenuScreen (inputCapturer);
		}

		// 按下按鈕，判斷是否開始遊戲
		private void OnClick(InputData inputData){
			if (inputData.inputType == INPUT_TYPE.CLICK_BUTTON) {
				if (inputData.buttonName == "Start") {
					pageCenter.toPage(PAGE.SCAN);
				}
			}
		}

		public void enter(DataKeeper dataKeeper){
			mainMenuScreen.show ();
		}

		public void update(DataKeeper dataKeeper){

		}

		public void exit(){
			mainMenuScreen.hide ();
		}
	}
}
