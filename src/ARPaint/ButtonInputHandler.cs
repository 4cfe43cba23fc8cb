/*
 * Holds a DataKeeper and screens captured input events for a click on the button named Start.
 */
using UnityEngine;
using ZenleVio.Input;

namespace ARPaint
{
    public class ButtonInputHandler
    {
        DataKeeper dataKeeper;

        public ButtonInputHandler(DataKeeper _dataKeeper)
        {
            dataKeeper = _dataKeeper;
        }

        public void cbf_inputData(InputData inputData)
        {
            if(inputData.inputType == INPUT_TYPE.CLICK_BUTTON && inputData.buttonName == "Start")
            {                                
            }
        }
    }
}
