/*
 * Windows-side IOpenCVModel. Callers can register completion callbacks and read ResultTexture, but
 * takeShot returns at once, and no code here assigns the texture or invokes the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace ARPaint
{
    public class OpenCV_Windows : IOpenCVModel
    {
        dele_correctTextureCompleted cbf_correctTextureCompleted;        

        Texture2D resultTexture;

        public OpenCV_Windows()
        {           
        }        

        // === Interface === //
        public void takeShot(DataKeeper dataKeeper)
        {            
        }

        private IEnumerator TakeShot(DataKeeper dataKeeper)
        {
            yield return new WaitForEndOfFrame();
        }        

        void saveTextureToTempFile()
        {
            // Same capture as the Android model: a full-screen RGB24 read, PNG-encoded to
            // tempFile.png under persistentDataPath, after which the temporary texture is
            // destroyed.
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            File.WriteAllBytes(getFilePath("tempFile.png"), dataToSave);

            GameObject.DestroyImmediate(screenTexture);
            screenTexture = null;
        }        

        string getFilePath(string fileName)
        {
            // Paths are persistentDataPath joined to the file name with a slash.
            return Application.persistentDataPath + "/" + fileName;      
        }

        public void registerCompleteEvent(dele_correctTextureCompleted cbf)
        {
            // += accumulates listeners, so a listener registered twice is stored twice.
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
