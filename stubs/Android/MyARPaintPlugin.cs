// Stand-in for the Android OpenCV plugin com.solviren.arpaintplugin.MyARPaintPlugin (Java, not in
// this repository): it flattens the sheet out of a screenshot by a perspective transform, written
// here from how src/ calls it; PNG through BigGustave.
using System.IO;
using BigGustave;
using UnityEngine;

namespace com.solviren.arpaintplugin
{
    public class MyARPaintPlugin
    {
        const int OUTPUT_SIZE = 512;
        AndroidJavaProxy listener;

        public MyARPaintPlugin(object activity) { }

        /// <summary>Loads the OpenCV library on Android; nothing needs loading here.</summary>
        public void OpenCVInit() { }

        public void setListener(AndroidJavaProxy callback)
        {
            listener = callback;
        }

        /// <summary>
        /// Maps the quadrilateral lt, rt, rb, lb of the PNG at srcPath (pixels, origin top left)
        /// onto a 512x512 PNG at desPath, then calls the listener's onFlatternComplete(desPath).
        /// </summary>
        public void flatternImageHandler(int screenW, int screenH, string srcPath, string desPath,
            float ltx, float lty, float rtx, float rty, float rbx, float rby, float lbx, float lby)
        {
            Png source;
            using (FileStream stream = File.OpenRead(srcPath)) source = Png.Open(stream);

            // Homography of the unit square (0,0) (1,0) (1,1) (0,1) onto lt, rt, rb, lb.
            float dx1 = rtx - rbx, dx2 = lbx - rbx, dx3 = ltx - rtx + rbx - lbx;
            float dy1 = rty - rby, dy2 = lby - rby, dy3 = lty - rty + rby - lby;
            float det = dx1 * dy2 - dx2 * dy1;
            float g = (dx3 * dy2 - dx2 * dy3) / det, h = (dx1 * dy3 - dx3 * dy1) / det;
            float a = rtx - ltx + g * rtx, b = lbx - ltx + h * lbx, c = ltx;
            float d = rty - lty + g * rty, e = lby - lty + h * lby, f = lty;

            PngBuilder output = PngBuilder.Create(OUTPUT_SIZE, OUTPUT_SIZE, false);
            for (int row = 0; row < OUTPUT_SIZE; row++)
                for (int col = 0; col < OUTPUT_SIZE; col++)
                {
                    float u = (col + 0.5f) / OUTPUT_SIZE, v = (row + 0.5f) / OUTPUT_SIZE;
                    float w = g * u + h * v + 1;
                    int x = Clamp((int)((a * u + b * v + c) / w), source.Width);
                    int y = Clamp((int)((d * u + e * v + f) / w), source.Height);
                    Pixel p = source.GetPixel(x, y);
                    output.SetPixel(p.R, p.G, p.B, col, row);
                }
            using (FileStream stream = File.Create(desPath)) output.Save(stream);

            listener.Invoke("onFlatternComplete", new object[] { desPath });
        }

        static int Clamp(int value, int size)
        {
            return value < 0 ? 0 : value >= size ? size - 1 : value;
        }
    }
}
