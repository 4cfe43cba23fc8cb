/*
 * Drives the game from standard input. The constructor builds the scene and runs one frame; after
 * that, each line is one command. A command either acts on the scene and runs the frames it needs,
 * or only prints. Commands find objects by name through GameObject.Find, so a name with spaces is
 * taken from the rest of the line after the command word. Click, tap and wait run frames
 * themselves; track, lose and photo only change state, which the app sees when a later command
 * runs a frame. Show prints the tree, with each object's screen position through the ARCamera and
 * a short state per component.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace Player
{
    /// <summary>
    /// The host: builds the scene, runs its first frame, then runs one command a line. Frames last
    /// 1/30 s.
    /// </summary>
    public class Player
    {
        public const float FRAME_TIME = 1f / 30f;

        public static void Main(string[] args)
        {
            Player player = new Player();
            string line;
            // Stops at the end of input, on quit, or once the app has called Application.Quit;
            // each line runs to the end before the next is read.
            while ((line = Console.ReadLine()) != null && player.Run(line)) { }
        }

        public Player()
        {
            // The whole scene exists before the first frame, and that frame runs Start on every
            // active, enabled MonoBehaviour before any Update.
            SceneBuilder.Build();
            Engine.Frame(FRAME_TIME);
        }

        /// <summary>Runs one command; false once the run has ended.</summary>
        public bool Run(string line)
        {
            // Split drops repeated spaces; a blank or all-space line runs no frame and keeps the
            // run going unless the app has quit.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return !Application.hasQuit;
            // rest keeps inner spaces, so "click Home - Scan" passes the name "Home - Scan".
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "click": Click(rest); break;
                case "tap": Tap(words, rest); break;
                case "track": Track(words, true); break;
                case "lose": Track(words, false); break;
                case "photo": Photo(rest); break;
                // A missing or non-numeric argument makes float.Parse throw out of Run and Main.
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": Show(rest); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
            // Checked after the command, so a Quit called during its frames ends the loop.
            return !Application.hasQuit;
        }

        public void Wait(float seconds)
        {
            // Time passes in whole frames only: wait 1 runs 30 frames, while wait 0.01 rounds to 0
            // and runs none; the loop stops early once the app quits.
            for (int i = (int)Math.Round(seconds / FRAME_TIME); i > 0 && !Application.hasQuit; i--) Engine.Frame(FRAME_TIME);
        }

        void Click(string name)
        {
            // onClick is invoked directly, with no pointer input; a name that finds nothing, or an
            // object without a Button, only prints.
            GameObject go = GameObject.Find(name);
            Button button = go == null ? null : go.GetComponent<Button>();
            if (button == null)
            {
                Console.WriteLine("no active button " + name);
                return;
            }
            button.onClick.Invoke();
            // One frame lets the app's Update and waiting coroutines run after the click.
            Engine.Frame(FRAME_TIME);
        }

        void Tap(string[] words, string name)
        {
            float x, y;
            Vector3 point;
            // Exactly two numbers after tap give a screen point in pixels, so "tap 960 540"
            // presses at (960, 540, 0); anything else is taken as an object name and pressed at
            // its projected screen point.
            if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                point = new Vector3(x, y, 0);
            else if (GameObject.Find(name) != null)
                point = ScreenPoint(GameObject.Find(name));
            else
            {
                Console.WriteLine("no active object " + name);
                return;
            }
            // Down for one frame, up for the next: Frame ends with Input.Advance, so the first
            // frame sees GetKeyDown and GetKey, and the second sees GetKeyUp.
            Input.mousePosition = point;
            Input.mouseDown = true;
            Engine.Frame(FRAME_TIME);
            Input.mouseDown = false;
            Engine.Frame(FRAME_TIME);
        }

        /// <summary>track TAG [X Y Z RX RY RZ]: the sheet comes into view and is TRACKED; lose TAG: NOT_FOUND.</summary>
        void Track(string[] words, bool found)
        {
            // Accepted forms are track TAG, track TAG followed by six numbers, and lose TAG; TAG
            // picks the root named "ImageTarget - TAG".
            GameObject target = words.Length > 1 ? GameObject.Find("ImageTarget - " + words[1]) : null;
            if (target == null || (found && words.Length != 2 && words.Length != 8) || (!found && words.Length != 2))
            {
                Console.WriteLine("no such sheet or pose: " + string.Join(" ", words.Skip(1)));
                return;
            }
            // Empty for the two-word forms; a pose word that is not a number makes float.Parse
            // throw.
            float[] pose = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            // A lost sheet goes back to its far-off spot: Boy's for the tag "Boy", Girl's for any
            // other tag.
            if (!found)
                target.transform.position = words[1] == "Boy" ? SceneBuilder.BOY_AWAY : SceneBuilder.GIRL_AWAY;
            else if (pose.Length == 6)
            {
                target.transform.position = new Vector3(pose[0], pose[1], pose[2]);
                // The angles are Euler degrees about x, y and z.
                target.transform.rotation = Quaternion.Euler(pose[3], pose[4], pose[5]);
            }
            else
            {
                // Without a pose the sheet lies unrotated at the world origin, straight under the
                // ARCamera.
                target.transform.position = Vector3.zero;
                target.transform.rotation = Quaternion.identity;
            }
            target.GetComponent<TrackableBehaviour>().SetStatus(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
        }

        void Photo(string file)
        {
            WWW www = new WWW("file://" + System.IO.Path.GetFullPath(file));
            if (www.error != null)
            {
                Console.WriteLine("no picture " + file + ": " + www.error);
                return;
            }
            Texture2D picture = www.texture;
            // Only a picture of exactly the screen size, 1920x1080, goes on the screen; no frame
            // runs here.
            if (picture.width != Screen.width || picture.height != Screen.height)
            {
                Console.WriteLine("picture " + file + " is " + picture.width + "x" + picture.height + ", not the screen's " + Screen.width + "x" + Screen.height);
                return;
            }
            Screen.picture = picture;
        }

        static Vector3 ScreenPoint(GameObject go)
        {
            // z is the distance in front of the camera, so a z of 0 or less means the point is
            // behind it.
            return GameObject.Find("ARCamera").GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
        }

        /// <summary>The active scene tree, or NAME's whole subtree, inactive parts marked.</summary>
        void Show(string name)
        {
            StringBuilder text = new StringBuilder();
            // With no name, only active objects and their active subtrees are listed; with a name,
            // inactive objects are included and marked.
            if (name.Length == 0)
                foreach (GameObject root in Engine.Roots) Describe(root, 0, false, text);
            else if (GameObject.Find(name) != null)
                Describe(GameObject.Find(name), 0, true, text);
            else
                text.AppendLine("no active object " + name);
            Console.Write(text);
        }

        static void Describe(GameObject go, int depth, bool whole, StringBuilder text)
        {
            // Without whole, an inactive object hides its entire subtree.
            if (!go.activeSelf && !whole) return;
            Vector3 p = ScreenPoint(go);
            // Each line is indented two spaces per level, for example "  Start @(960, 540)
            // [button]"; positions round to whole pixels.
            text.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? "" : " (inactive)")
                .Append(p.z > 0 ? string.Format(CultureInfo.InvariantCulture, " @({0:0}, {1:0})", p.x, p.y) : " @behind");
            foreach (Component c in go.GetComponents<Component>()) text.Append(State(c));
            text.AppendLine();
            // This returns the whole subtree, go itself and inactive parts included; keeping only
            // objects whose parent is go leaves the direct children in order, and the recursion
            // reaches the rest.
            foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
                if (child.parent == go.transform) Describe(child.gameObject, depth + 1, whole, text);
        }

        static string State(Component c)
        {
            string onOff(bool on) => on ? "on" : "off";
            // The first matching type wins, and anything unmatched falls through to its type name;
            // a Transform adds nothing.
            if (c is Transform) return "";
            if (c is Button) return " [button]";
            if (c is Text) return " [text \"" + ((Text)c).text + "\"]";
            if (c is Image) return string.Format(CultureInfo.InvariantCulture, " [fill {0:0.00}]", ((Image)c).fillAmount);
            if (c is Renderer)
            {
                Renderer r = (Renderer)c;
                // A texture size shows only when the shared material's _MainTex is a Texture2D.
                Texture2D tex = r.sharedMaterial == null ? null : r.sharedMaterial.GetTexture("_MainTex") as Texture2D;
                return " [renderer " + onOff(r.enabled) + (tex == null ? "" : " texture " + tex.width + "x" + tex.height) + "]";
            }
            // Shows the collider's type name, as in " [BoxCollider on trigger]".
            if (c is Collider) return " [" + c.GetType().Name + " " + onOff(((Collider)c).enabled) + (((Collider)c).isTrigger ? " trigger" : "") + "]";
            // Lists every bool parameter that has been set, as name=True or name=False.
            if (c is Animator)
                return " [animator" + string.Concat(((Animator)c).Bools.Select(b => " " + b.Key + "=" + b.Value)) + "]";
            if (c is AudioSource)
            {
                AudioSource a = (AudioSource)c;
                // time is the number of seconds into the clip, shown to two decimals.
                return string.Format(CultureInfo.InvariantCulture, " [audio {0} {1:0.00}s]", a.isPlaying ? "playing" : "stopped", a.time);
            }
            if (c is TrackableBehaviour) return " [trackable " + ((TrackableBehaviour)c).TrackableName + " " + ((TrackableBehaviour)c).CurrentStatus + "]";
            // Any other component shows only its type name, such as [Camera].
            return " [" + c.GetType().Name + "]";
        }
    }
}
