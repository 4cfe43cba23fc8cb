/*
 * Flattens a four-cornered region of a screenshot through a Java plugin on Android. takeShot waits
 * for the frame to finish, saves the screen as a PNG, and sends it with the four stored corners to
 * the plugin. The plugin reports the output path through MyPluginCallBack; the result PNG is then
 * loaded into ResultTexture, and every registered completion callback runs. Both coroutines are
 * hosted by the RootMain component on the Main object.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace ARPaint
{
    public class OpenCV_Android : IOpenCVModel
    {
        dele_correctTextureCompleted cbf_correctTextureCompleted;
                
        Texture2D resultTexture;

        MyPluginCallBack pluginCallBack;

        public OpenCV_Android()
        {
            pluginCallBack = new MyPluginCallBack();
            pluginCallBack.receiveFlatternImage += this.OnReceiveFlatternImage;

            // The plugin object is built from the current activity and lives only for this using
            // block; OpenCVInit is called on it at construction.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject pluginInstance = new AndroidJavaObject("com.solviren.arpaintplugin.MyARPaintPlugin", jo))
            {
                pluginInstance.Call("OpenCVInit");                      
            }
        }

        // === Interface === //
        public void takeShot(DataKeeper dataKeeper)
        {            
            GameObject mainGameObj = GameObject.Find("Main");
            RootMain mainRoot = mainGameObj.GetComponent<RootMain>();
            mainRoot.StartCoroutine(TakeShot(dataKeeper));  
        }

        private IEnumerator TakeShot(DataKeeper dataKeeper)
        {
            // Waiting for end of frame lets ReadPixels capture the fully rendered frame.
            yield return new WaitForEndOfFrame();
                                    
            saveTextureToTempFile();

            Corners corners = dataKeeper.getCorners();            
            // Corners are passed as c7, c9, c3, c1 into the lt, rt, rb, lb parameters, not in
            // their stored order.
            nativeOpenCV(getFilePath("tempFile.png"), getFilePath("textureFile.png"),
                corners.c7.x, corners.c7.y,
                corners.c9.x, corners.c9.y,
                corners.c3.x, corners.c3.y,
                corners.c1.x, corners.c1.y);
        }

        private void nativeOpenCV(string srcPath, string desPath,
            float ltx, float lty, float rtx, float rty, float rbx, float rby, float lbx, float lby)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject pluginInstance = new AndroidJavaObject("com.solviren.arpaintplugin.MyARPaintPlugin", jo))
            {
                pluginInstance.Call("setListener", pluginCallBack);
                pluginInstance.Call("flatternImageHandler", Screen.width, Screen.height, srcPath, desPath, ltx, lty, rtx, rty, rbx, rby, lbx, lby);
            }
        }

        void saveTextureToTempFile()
        {
            // A full-screen RGB24 texture without mipmaps; ReadPixels copies from the active
            // render target, and the temporary texture is destroyed once encoded.
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            File.WriteAllBytes(getFilePath("tempFile.png"), dataToSave);

            GameObject.DestroyImmediate(screenTexture);
            screenTexture = null;
        }

        private void OnReceiveFlatternImage(string desPath)
        {            
            GameObject mainGameObj = GameObject.Find("Main");
            RootMain mainRoot = mainGameObj.GetComponent<RootMain>();
            mainRoot.StartCoroutine(loadTextureFromFile(desPath));                        
        }

        private IEnumerator loadTextureFromFile(string texturePath)
        {
            WWW www = new WWW("file:///" + texturePath);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                clearTexture();
                // The previous result is destroyed first, so any reference a caller kept to the
                // old ResultTexture becomes a destroyed object; 512 by 512 is only the starting
                // size.
                resultTexture = new Texture2D(512, 512);
                www.LoadImageIntoTexture(resultTexture);
            }
            else
                FrameLog.Log("[ERR] OpenCV_Android: LoadTextureFromFile error:" + www.error);

            GameObject.DestroyImmediate(www.texture);
            www.Dispose();
            www = null;

            // Completion callbacks run whether or not loading failed; on failure ResultTexture
            // keeps its previous value.
            if (cbf_correctTextureCompleted != null)
                cbf_correctTextureCompleted();
        }        

        void clearTexture()
        {
            GameObject.DestroyImmediate(resultTexture);
            resultTexture = null;
        }

        string getFilePath(string fileName)
        {
            return Application.persistentDataPath + "/" + fileName;      
        }

        public void registerCompleteEvent(dele_correctTextureCompleted cbf)
        {
            // += accumulates listeners; registering one twice makes it run twice.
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
