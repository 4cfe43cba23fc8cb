/*
 * Returns a random material from an array set on the component.
 */
using UnityEngine;

namespace ARPaint
{
    public class MaterialPackMono : MonoBehaviour
    {
        public Material[] giftMaterials;

        public Material pickRandomOne()
        {
            // The integer overload excludes the maximum, so with 3 materials r is 0, 1 or 2.
            int r = Random.Range (0, giftMaterials.Length);
            return giftMaterials [r];
        }

    }
}
