using UnityEngine;
using UnityEngine.UI;

namespace ARPaint
{
    public static class ColorExtension
    {
        public static void ToTransparent( this Image image )
        {
            Color newColor = image.color;
            // Only alpha changes; the RGB part of the colour is kept.
            newColor.a = 0; // Always sets the new color to full transparency
            image.color = newColor;
        }
    }
}
