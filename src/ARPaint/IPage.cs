/*
 * Page lifecycle: enter and update receive the shared DataKeeper, and exit takes nothing.
 */
namespace ARPaint
{
    public interface IPage
    {
        void enter(DataKeeper dataKeeper);
        void update(DataKeeper dataKeeper);
        void exit();
    }
}
