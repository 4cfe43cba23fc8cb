/*
 * Buffers input events and passes each one to a static callback. Button clicks can arrive at any
 * time, through onClick listeners or insertButtonClick. update polls the left mouse button and
 * turns a press, hold or release into a drag, click or end-drag entry. update should run once per
 * frame: it sends the buffered entries in the order they were added and then empties the buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVio.Input
{
	public class InputCapturer
	{
        //-------變數(Variable)----------------------------
        List<InputData> aInputDatas;

        //------事件(Event)--------------
        public static dele_getInputData cbf_input = null;
        /// <summary>
        /// Screen position from the frame the left button went down. Both the drag length and the
        /// click test measure from this point.
        /// </summary>
        Vector2 mouseDownCoor;
        //------內部的Function(Private Function)-----------
        public InputCapturer()
        { 
            aInputDatas = new List<InputData>();
        }
        
        //------外部可用的Function(Public Function)--------
        public void registerButtonInput(Button btn)
        {
            btn.onClick.AddListener(() =>
            {
                OnClickButton(btn.name);
            });
        }

        void OnClickButton(string btnName)
        {
            // 重複過濾 就算使用者狂點 此frame也只存一次
            if (isInputDataExist(btnName) == false)
            {
                InputData aBtnInput = new InputData(INPUT_TYPE.CLICK_BUTTON);
                aBtnInput.setButtonClickData(btnName);
                aInputDatas.Add(aBtnInput);
            }
        }

        bool isInputDataExist(string btnName)
        { 
            foreach(InputData aInput in aInputDatas)
            {
                if(aInput.buttonName == btnName)
                {
                    return true;
                }
            }
            return false;
        }

        public void insertButtonClick(string btnName)
        { 
            OnClickButton(btnName);
        }

        public void insertWatchdogBite()
        {
            // Unlike button clicks, these entries are not deduplicated, so repeated calls queue
            // several of them.
            aInputDatas.Add(new InputData(INPUT_TYPE.WATCHDOG_BITE));
        }

        public void update()
        {
            // ------按下左鍵 待會看是不是拖曳(drag)-------
            if (UnityEngine.Input.GetKeyDown(KeyCode.Mouse0))
            {
                mouseDownCoor = UnityEngine.Input.mousePosition;
            }
            // -------持續按-----------
            if (UnityEngine.Input.GetKey(KeyCode.Mouse0))
            {
                // The length is counted from the press point, not from the last frame. Pressing at
                // (100,100) and holding at (110,100) gives (10,0), with magnitude 10, which passes
                // the threshold of 7. A drag entry is then queued again on every frame the pointer
                // stays that far away.
                Vector2 mouseDragLength = ((Vector2)UnityEngine.Input.mousePosition) - mouseDownCoor;
                // --真的拖曳了 -------
                if(mouseDragLength.magnitude >= DEF_INPUT.CLICK_TO_DRAG_THRESHOLD)
                {
                    InputData aDragInput = new InputData(INPUT_TYPE.MOUSE_DRAG);
                    aDragInput.setMouseDragData(mouseDragLength);
                    aInputDatas.Add(aDragInput);
                }
            }
            // --放開--------
            if (UnityEngine.Input.GetKeyUp(KeyCode.Mouse0))
            {
                Vector2 endLength = UnityEngine.Input.mousePosition;
                endLength -= mouseDownCoor;
                // A release within 7 pixels of the press point counts as a click at the release
                // position; any farther counts as the end of a drag.
                if(endLength.magnitude <= DEF_INPUT.CLICK_TO_DRAG_THRESHOLD)
                {
                    // 是點擊 不是拖曳
                    InputData aClickInput = new InputData(INPUT_TYPE.MOUSE_CLICK);
                    aClickInput.setMouseClickData(UnityEngine.Input.mousePosition);
                    aInputDatas.Add(aClickInput);
                }
				else
				{
					// 拖曳結束
					aInputDatas.Add(new InputData(INPUT_TYPE.MOUSE_END_DRAG));
				}
            }

            // 把aInputData丟到外部
            foreach (InputData eachData in aInputDatas)
            {
                cbf_input(eachData);
            }   
            // 清空Input buffer
            aInputDatas.Clear();
        }
	}
}
