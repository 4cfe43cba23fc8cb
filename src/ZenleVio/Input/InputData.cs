/*
 * Carries a single input event. inputType tells which fields hold meaningful data, and each setter
 * rewrites inputType to match what it stores.
 */
using UnityEngine;

namespace ZenleVio.Input
{
    // 為了解耦 抓到Input的那邊 並不知道button是該輸入還能當btn
    public class InputData
    {
        public INPUT_TYPE inputType;
        public string buttonName;
        public KeyCode keyCode;
        public Vector2 mouseData;

        public InputData(INPUT_TYPE _inputType)
        {
            inputType = _inputType;
            // Entries that aren't button clicks keep an empty name, and the capturer's duplicate
            // check compares against this name.
            buttonName = string.Empty;
            keyCode = KeyCode.None;
        }
        public void setButtonClickData(string btnName)
        {
            inputType = INPUT_TYPE.CLICK_BUTTON;
            buttonName = btnName;
        }
        public void setMouseDragData(Vector2 _dragLength)
        {
            inputType = INPUT_TYPE.MOUSE_DRAG;
            mouseData = _dragLength;
        }
        public void setMouseClickData(Vector2 coordinate)
        {
            inputType = INPUT_TYPE.MOUSE_CLICK;
            mouseData = coordinate;
        }
        public void setKeyboardData(KeyCode _keyCode)
        {
            inputType = INPUT_TYPE.KEY_DOWN;
            keyCode = _keyCode;
        }

        /// <summary>
        /// Both properties read the same field, so the valid one depends on whether inputType is a
        /// drag or a click.
        /// </summary>
        public Vector2 DragLength { get { return mouseData; } }
        public Vector2 ClickCoordinate { get { return mouseData; } }
    }
}
