/*
 * Reads Config.txt from the streaming assets folder once, at construction, and parses it with
 * LitJson into one JsonData object. Each property looks up its own key and parses the value as a
 * float on every access, so repeated reads redo the parse. CoreSystem copies these values into the
 * game pages' static settings.
 */
using UnityEngine;
using LitJson;

namespace ARPaint
{
    public class Config
    {
        JsonData json;

        public Config()
        {
            loadConfigFile();
        }

        void loadConfigFile()
        {
            string path = Application.streamingAssetsPath + "/Config.txt";
            string rawData = ZenleVio.FileReadWrite.FileRW.readUTF8TextFile(path);
            parseJson(rawData);               
        }

        void parseJson(string rawData)
        {
            json = JsonMapper.ToObject(rawData);                   
        }

        public float MusicGameRotate
        {
            get
            {
                // ToString followed by float.Parse accepts values stored as JSON numbers or as
                // strings; parsing uses the current culture's number format.
                return float.Parse(json["musicGameRotate"].ToString());
            }
        }

        public float MusicGameY
        {
            get
            {
                return float.Parse(json["musicGameY"].ToString());
            }
        }

        public float MusicGameZ
        {
            get
            {
                return float.Parse(json["musicGameZ"].ToString());
            }
        }

        public float ClimbGameRotate
        {
            get
            {
                return float.Parse(json["climbGameRotate"].ToString());
            }
        }

        public float ClimbGameY
        {
            get
            {
                return float.Parse(json["climbGameY"].ToString());
            }
        }

        public float ClimbGameZ
        {
            get
            {
                return float.Parse(json["climbGameZ"].ToString());
            }
        }

        public float ClimbGameTime
        {
            get
            {
                return float.Parse(json["climbGameTime"].ToString());
            }
        }

        public float MusicVolume
        {
            get
            {
                return float.Parse(json["musicVolume"].ToString());
            }
        }
    }
}
