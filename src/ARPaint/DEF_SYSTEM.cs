/*
 * Shared settings: screen and texture sizes, file names, the download page address, the boy and
 * girl tag strings, and a target frame time.
 */
using UnityEngine;

namespace ARPaint
{
    class DEF_SYSTEM
    {
        public const int SCREEN_W = 1920;
        public const int SCREEN_H = 1080;
        public const string FILE_CONFIG = "/Config.txt";
        /// <summary>
        /// Equals 1/30, about 0.0333 seconds per frame; it is static rather than const, so it can
        /// change at run time.
        /// </summary>
        public static float EXPECTED_SPF = 1f / 30f;
        public const string DOWNLOAD_PAPER_URL = "http://museum.example/Children/Download/LearnList";
        public static string BOY_TAG = "Boy";
        public static string GIRL_TAG = "Girl";
        public const int TEXTURE_W = 512;
        public const int TEXTURE_H = 512;
        public const string TEMP_FILE = "tempFile.png";
        public const string TEXTURE_FILE = "textureFile.png";
    }
}
