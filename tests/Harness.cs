using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ARPaint;
using UnityEngine;
using Xunit;
using ZenleVio.Input;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ARPaint.Tests
{
    /// <summary>
    /// A fresh run of the player for each test: statics reset, its output captured, a data folder
    /// of its own.
    /// </summary>
    public class Harness : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "ARPaint.Tests." + Guid.NewGuid().ToString("N"));
        public readonly Player.Player Player;

        public Harness()
        {
            Engine.Reset();
            InputCapturer.cbf_input = null;
            UnityEngine.Random.InitState(7);
            Application.persistentDataPath = DataPath;
            Console.SetOut(output);
            Player = new Player.Player();
        }

        /// <summary>All that the run printed so far.</summary>
        public string Output { get { return output.ToString().Replace("\r", ""); } }

        /// <summary>Runs the commands; returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands) Player.Run(command);
            return output.ToString().Substring(start);
        }

        /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
        public void Until(Func<bool> condition, float seconds)
        {
            for (float t = 0; !condition(); t += global::Player.Player.FRAME_TIME)
            {
                Assert.True(t < seconds, "timed out");
                Player.Wait(global::Player.Player.FRAME_TIME);
            }
        }

        public static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        public static bool Active(string name)
        {
            return GameObject.Find(name) != null;
        }

        public static GameObject Child(string parent, string name)
        {
            return GameObject.Find(parent).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        /// <summary>The program's own DataKeeper, held by SystemLoader's CoreSystem.</summary>
        public static DataKeeper Keeper()
        {
            object core = typeof(SystemLoader).GetField("coreSystem", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Find("Main").GetComponent<SystemLoader>());
            return (DataKeeper)core.GetType().GetField("dataKeeper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(core);
        }

        public static Vector3 ScreenPoint(Vector3 world)
        {
            return Find("ARCamera").GetComponent<Camera>().WorldToScreenPoint(world);
        }

        /// <summary>Scans the sheet at the given pose and waits until its game page shows.</summary>
        public void ScanInto(string tag, string gamePage, string pose = "")
        {
            Run("click Start", "track " + tag + pose, "wait 3.2", "tap PortalGate");
            Until(() => Active(gamePage), 2);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
