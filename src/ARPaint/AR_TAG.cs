/*
 * Labels something as BOY, GIRL, or NONE when neither applies.
 */
namespace ARPaint
{
    public enum AR_TAG
    {
        BOY,
        GIRL,
        NONE
    }
}
