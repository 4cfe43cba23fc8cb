/*
 * Checks the main menu, the input queue for buttons and the mouse, config loading, the UTF-8 file
 * helper and the Image transparency helper. Most tests run inside a fresh Harness, so the scene
 * and statics start the same each time. The input tests build their own InputCapturer and read its
 * output through the static cbf_input callback, which Harness clears. The config test points
 * Application.streamingAssetsPath at a temporary folder before building a second Harness, and
 * restores it in finally so later runs read the shipped config.
 */
using System.IO;
using ARPaint;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenleVio.FileReadWrite;
using ZenleVio.Input;

namespace ARPaint.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsOnlyTheMainPage()
        {
            using (new Harness())
            {
                Assert.True(Harness.Active("MainPage"));
                // Each name doubles as the assertion message, so a failure names the page that
                // showed.
                foreach (string hidden in new[] { "ScanPage", "ClimbGamePage", "MusicGamePage", "IntroPage", "Help Screen", "CoverPack - Boy", "CoverPack - Girl" })
                    Assert.False(Harness.Active(hidden), hidden);
            }
        }

        [Fact]
        public void MainMenuButtonsWork()
        {
            using (Harness h = new Harness())
            {
                h.Run("click Help");
                Assert.True(Harness.Active("Help Screen"));
                h.Run("click Close");
                Assert.False(Harness.Active("Help Screen"));
                // Run returns only what this click printed, which should contain the URL-opening
                // line.
                Assert.Contains("OpenURL http://museum.example/Children/Download/LearnList", h.Run("click Download"));

                h.Run("click Start");
                Assert.False(Harness.Active("MainPage"));
                Assert.True(Harness.Active("ScanPage"));
                // Each page has its own Home button, named after the page.
                h.Run("click Home - Scan");
                Assert.True(Harness.Active("MainPage"));
                Assert.False(Harness.Active("ScanPage"));
            }
        }

        [Fact]
        public void TheEleventhExitPressQuits()
        {
            using (Harness h = new Harness())
            {
                // Player.Run returns true for the first ten presses; the eleventh returns false
                // and sets Application.hasQuit.
                for (int i = 0; i < 10; i++) Assert.True(h.Player.Run("click Exit App"));
                Assert.False(h.Player.Run("click Exit App"));
                Assert.True(Application.hasQuit);
            }
        }

        [Fact]
        public void ClickOnAHiddenOrMissingButtonSaysSoAndGoesOn()
        {
            using (Harness h = new Harness())
            {
                // A button that exists but is hidden gets the same report as a missing one;
                // Replace drops carriage returns so the expected text matches on either line
                // ending.
                Assert.Equal("no active button Home - Scan\n", h.Run("click Home - Scan").Replace("\r", ""));
                Assert.Equal("no active button Nothing\n", h.Run("click Nothing").Replace("\r", ""));
                h.Run("click Start");
                // The player goes on after those reports.
                Assert.True(Harness.Active("ScanPage"));
            }
        }

        [Fact]
        public void ConfigValuesReachTheGames()
        {
            using (new Harness())
            {
                // Defaults from the shipped config, read when the Harness builds the player.
                Assert.Equal(30f, ClimbGamePage.FULL_GAME_TIME);
                Assert.Equal(1f, ClimbGamePage.MUSIC_VOLUME);
                Assert.Equal(0f, MusicGamePage.GAME_Y);
            }

            string shipped = Application.streamingAssetsPath;
            string changed = Path.Combine(Path.GetTempPath(), "ARPaint.Tests.Config." + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(changed);
            // JSON with one key per value; the single musicVolume key feeds the MUSIC_VOLUME of
            // both pages, hence 0.5 in both arrays below.
            File.WriteAllText(Path.Combine(changed, "Config.txt"),
                "{\"climbGameRotate\": 10, \"climbGameY\": 0.5, \"climbGameZ\": -0.25, \"climbGameTime\": 12, " +
                "\"musicGameRotate\": 20, \"musicGameY\": 1.5, \"musicGameZ\": 2, \"musicVolume\": 0.5}");
            Application.streamingAssetsPath = changed;
            try
            {
                // The statics are loaded when this Harness builds the player, so they are asserted
                // inside it.
                using (new Harness())
                {
                    Assert.Equal(new[] { 10f, 0.5f, -0.25f, 12f, 0.5f },
                        new[] { ClimbGamePage.GAME_ROTATION, ClimbGamePage.GAME_Y, ClimbGamePage.GAME_Z, ClimbGamePage.FULL_GAME_TIME, ClimbGamePage.MUSIC_VOLUME });
                    Assert.Equal(new[] { 20f, 1.5f, 2f, 0.5f },
                        new[] { MusicGamePage.GAME_ROTATION, MusicGamePage.GAME_Y, MusicGamePage.GAME_Z, MusicGamePage.MUSIC_VOLUME });
                }
            }
            finally
            {
                Application.streamingAssetsPath = shipped;
                Directory.Delete(changed, true);
            }
        }

        [Fact]
        public void AButtonIsQueuedOncePerFrame()
        {
            using (new Harness())
            {
                InputCapturer capturer = new InputCapturer();
                int clicks = 0;
                // Only Start clicks are counted, so any other input reaching the callback is
                // ignored.
                InputCapturer.cbf_input = data => { if (data.inputType == INPUT_TYPE.CLICK_BUTTON && data.buttonName == "Start") clicks++; };
                Button start = Harness.Find("Start").GetComponent<Button>();
                capturer.registerButtonInput(start);
                // Two presses plus an inserted click in the same frame come out of update as one
                // click.
                start.onClick.Invoke();
                start.onClick.Invoke();
                capturer.insertButtonClick("Start");
                capturer.update();
                Assert.Equal(1, clicks);
                // A press in the next frame counts again.
                start.onClick.Invoke();
                capturer.update();
                Assert.Equal(2, clicks);
            }
        }

        [Fact]
        public void PressAndReleaseIsAClickWithinSevenPixelsAndADragBeyond()
        {
            using (new Harness())
            {
                InputCapturer capturer = new InputCapturer();
                System.Collections.Generic.List<InputData> got = new System.Collections.Generic.List<InputData>();
                InputCapturer.cbf_input = data => got.Add(data);

                // The release is 4 and 5 pixels from the press, √(16+25) ≈ 6.4, within seven: one
                // click at the release point (104, 105).
                Gesture(capturer, new Vector3(100, 100, 0), new Vector3(104, 104, 0), new Vector3(104, 105, 0));
                Assert.Single(got);
                Assert.Equal(INPUT_TYPE.MOUSE_CLICK, got[0].inputType);
                Assert.Equal(104f, got[0].ClickCoordinate.x);
                Assert.Equal(105f, got[0].ClickCoordinate.y);

                got.Clear();
                // The hold is 10 pixels out, past seven, so it becomes a drag of length 10; the
                // release ends the drag and gives no click.
                Gesture(capturer, new Vector3(100, 100, 0), new Vector3(110, 100, 0), new Vector3(120, 100, 0));
                Assert.Equal(new[] { INPUT_TYPE.MOUSE_DRAG, INPUT_TYPE.MOUSE_END_DRAG }, got.ConvertAll(d => d.inputType));
                Assert.Equal(10f, got[0].DragLength.x);
            }
        }

        /// <summary>Down at the first point, held at the second, released at the third, a frame each.</summary>
        static void Gesture(InputCapturer capturer, Vector3 down, Vector3 held, Vector3 up)
        {
            // update reads these settable static fields; each phase then gets its own zero-time
            // frame.
            Input.mousePosition = down;
            Input.mouseDown = true;
            capturer.update();
            Engine.Frame(0);
            Input.mousePosition = held;
            capturer.update();
            Engine.Frame(0);
            Input.mousePosition = up;
            Input.mouseDown = false;
            capturer.update();
            Engine.Frame(0);
        }

        [Fact]
        public void FileRWReadsBackWhatItSavedAndEmptyForAMissingFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "ARPaint.Tests." + System.Guid.NewGuid().ToString("N") + ".txt");
            // The second save replaces the first, and the non-ASCII text has to survive the UTF-8
            // round trip.
            FileRW.saveToUTF8TextFile("first", path);
            FileRW.saveToUTF8TextFile("彩色 sheet", path);
            Assert.Equal("彩色 sheet", FileRW.readUTF8TextFile(path));
            File.Delete(path);
            // A missing file reads back as an empty string.
            Assert.Equal("", FileRW.readUTF8TextFile(path));
        }

        [Fact]
        public void ToTransparentClearsOnlyTheAlpha()
        {
            using (new Harness())
            {
                // Any live object can hold the Image; MainPage is just one that exists.
                Image image = Harness.Find("MainPage").AddComponent<Image>();
                image.color = new Color(0.2f, 0.4f, 0.6f, 0.8f);
                // Called as an extension on Image: red, green and blue stay, and alpha goes to 0.
                image.ToTransparent();
                Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0f), image.color);
            }
        }
    }
}
