/*
 * Contract for taking a shot, exposing ResultTexture, and reporting completion to a registered
 * callback.
 */
using UnityEngine;

namespace ARPaint
{
    public delegate void dele_correctTextureCompleted();

    public interface IOpenCVModel
    {
        void takeShot(DataKeeper dataKeeper);
        void registerCompleteEvent(dele_correctTextureCompleted cbf);
        void receiveResultTexture();
        Texture2D ResultTexture { get; }
    }
}
