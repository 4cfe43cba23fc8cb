/*
 * iOS-side IOpenCVModel bound to native functions linked into the app through __Internal. Its
 * constructor hands itself to the RootMain on the Main object, so RootMain.updateAvatarTexture
 * forwards to receiveResultTexture here.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace ARPaint
{
    public class OpenCV_iOS : IOpenCVModel
    {
        [DllImport("__Internal")]
        public static extern void _helloWorld(string msg);

        /// <summary>
        /// Takes a pixel buffer pointer with its width and height, then four corner pairs in lt,
        /// rt, rb, lb order, the same order as the Android plugin call.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _shotAndFlattern(IntPtr colors, int width, int height,
            float ltx, float lty,
            float rtx, float rty,
            float rbx, float rby,
            float lbx, float lby
        );

        GCHandle pixelsHandle;
        Color32[] pixels;        

        dele_correctTextureCompleted cbf_correctTextureCompleted;

        Texture2D resultTexture;

        public OpenCV_iOS()
        {
            GameObject mainGameObj = GameObject.Find("Main");
            RootMain mainRoot = mainGameObj.GetComponent<RootMain>();
            mainRoot.provision(this); 
        }        

        public void takeShot(DataKeeper dataKeeper)
        {
        }

        // === register/callback === //
        public void registerCompleteEvent(dele_correctTextureCompleted cbf)
        {
            // Listeners accumulate through +=.
            cbf_correctTextureCompleted += cbf;
        }

        public void receiveResultTexture()
        {
        }

        public Texture2D ResultTexture
        {
            get
            {
                return resultTexture;
            }
        }

    }
}
