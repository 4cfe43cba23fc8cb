/*
 * Lists the app's pages; Count comes last, so its value, 6, equals the number of real pages.
 */
namespace ARPaint
{
    public enum PAGE
    {
        MAIN,
        SCAN,
        BOOM,
        CLIMB_GAME,
        MUSIC_GAME,
        INTRO,
        Count
    }
}
