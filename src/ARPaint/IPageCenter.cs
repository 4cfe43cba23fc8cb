/*
 * Contract for switching to a destination PAGE through toPage.
 */
using UnityEngine;

namespace ARPaint
{
    public interface IPageCenter
    {
        void toPage(PAGE dest);
    }
}
