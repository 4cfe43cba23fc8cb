/*
 * Java-side callback proxy: the plugin calls onFlatternComplete by name, which hands the output
 * path to receiveFlatternImage subscribers.
 */
using UnityEngine;
using System;

namespace ARPaint
{
    public class MyPluginCallBack : AndroidJavaProxy
    {
        public event Action<String> receiveFlatternImage;

        public MyPluginCallBack() : base("com.solviren.arpaintplugin.MyPluginCallBack") 
        {

        }

        void onFlatternComplete(String desPath)
        {
            receiveFlatternImage(desPath);
        }
    }
}
