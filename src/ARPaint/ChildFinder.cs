/*
 * Searches a transform's whole hierarchy, including the root itself and inactive objects, and
 * returns the first transform whose name matches exactly, or null when none does.
 */
using UnityEngine;

namespace ARPaint
{
    public class ChildFinder
    {
        public static Transform FindChild(Transform root, string targetName)
        {
            Transform[] transforms = root.GetComponentsInChildren<Transform>(true);
            for (int i = 0, max = transforms.Length; i < max; i++)
            {
                if (transforms[i].name == targetName) return transforms[i];
            }
            return null;
        }
    }
}
