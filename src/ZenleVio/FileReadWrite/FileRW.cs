/*
 * Reads and writes whole text files as UTF-8 through static helpers. Each call opens its own
 * stream and closes it before returning.
 */
using System.IO;
using System.Text;

namespace ZenleVio.FileReadWrite
{
    public class FileRW
    {
        // ------------------------------------------------------
        public static string readUTF8TextFile(string fullFilePath)
        {
            string aLoadedData = string.Empty;
            // A missing path returns the empty string without reading, so callers can't tell a
            // missing file from an empty one.
            if(File.Exists(fullFilePath))
            {
                Encoding aUTF8Encoding = Encoding.GetEncoding("UTF-8");   
                StreamReader sr = new StreamReader(fullFilePath, aUTF8Encoding);

                aLoadedData = sr.ReadToEnd();
                sr.Close();
            }
            return aLoadedData;
        }
        // ------------------------------------------------------
        public static void saveToUTF8TextFile(string dataToBeSaved, string fullSavingPath)
        {
            Encoding aUTF8Encoding = Encoding.GetEncoding("UTF-8");
            // The false argument overwrites an existing file rather than appending to it.
            StreamWriter sw = new StreamWriter(fullSavingPath, false, aUTF8Encoding);
            sw.Write(dataToBeSaved);
            sw.Close();
        }
        // ------------------------------------------------------
    }
}
