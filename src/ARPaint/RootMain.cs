/*
 * MonoBehaviour on the Main object that hosts OpenCV coroutines and forwards updateAvatarTexture
 * to the model given through provision.
 */
using UnityEngine;

namespace ARPaint
{
    public class RootMain : MonoBehaviour
    {
        IOpenCVModel openCVModel;

        public void provision(IOpenCVModel _openCVModel)
        {
            openCVModel = _openCVModel;
        }

        public void updateAvatarTexture()
        {
            openCVModel.receiveResultTexture();
        }
    }
}
