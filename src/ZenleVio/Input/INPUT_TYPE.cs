/*
 * Input event kinds: button clicks, mouse drag, drag end and click, key presses, and watchdog
 * bites.
 */
namespace ZenleVio.Input
{
    public enum INPUT_TYPE
    {
        CLICK_BUTTON,
        MOUSE_DRAG, MOUSE_END_DRAG, MOUSE_CLICK,
        KEY_DOWN,
        WATCHDOG_BITE
    }
}
