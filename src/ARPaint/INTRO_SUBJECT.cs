/*
 * Picks one of two subjects, BOY or GIRL, with no NONE.
 */
namespace ARPaint
{
    public enum INTRO_SUBJECT
    {
        BOY,
        GIRL
    }
}
