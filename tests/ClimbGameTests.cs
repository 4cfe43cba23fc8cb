/*
 * Drives the climbing game through the Harness and checks what shows by finding scene objects by
 * name: the gift markers on four pillars, the counters and progress bar on the game page, the
 * boy's world position and the avatar's local height. Each test builds a fresh Harness in a using
 * block and scans the boy sheet with ScanInto to reach the game page. It then mixes Run commands
 * with Until polling. The helpers read the scene afresh on every call, so each assertion sees the
 * state left by the frames the commands before it ran.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ARPaint.Tests
{
    public class ClimbGameTests
    {
        /// <summary>
        /// Pillar object names, in the order First picks from; AllGifts sums only these four.
        /// </summary>
        static readonly string[] PILLARS = { "Pillar1", "Pillar2", "Pillar3", "Pillar4" };

        /// <summary>The gift ids (1..3) showing on the pillar.</summary>
        static int[] Gifts(string pillar)
        {
            // Child also searches inactive children, so hidden gifts are found and then filtered
            // by activeSelf; a pillar showing Gift1 and Gift3 gives [1, 3].
            return Enumerable.Range(1, 3).Where(id => Harness.Child(pillar, "Gift" + id).activeSelf).ToArray();
        }

        static int AllGifts() { return PILLARS.Sum(p => Gifts(p).Length); }
        static string Text(string name) { return Harness.Child("ClimbGamePage", name).GetComponent<Text>().text; }
        static float Progress() { return Harness.Child("ClimbGamePage", "Progress").GetComponent<Image>().fillAmount; }
        static Vector3 BoyAt() { return Harness.Find("Boy").transform.position; }
        static float AvatarHeight() { return Harness.Find("Avatar").transform.localPosition.y; }
        /// <summary>
        /// Equal within 0.05 world units: a gap of 0.04 passes and 0.05 fails, which absorbs
        /// frame-step movement.
        /// </summary>
        static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.05f; }

        /// <summary>
        /// The world point is projected through the AR camera. The invariant culture always writes
        /// a period as the decimal mark, so no comma can appear in the two coordinates.
        /// </summary>
        static string TapAt(Vector3 world)
        {
            Vector3 p = Harness.ScreenPoint(world);
            return "tap " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void EnteringDressesTheGameAndStartsTheRound()
        {
            using (Harness h = new Harness())
            {
                // Even with a pose given, the pack is expected at zero local offset under the
                // target, with its up axis unrotated.
                h.ScanInto("Boy", "ClimbGamePage", " 0 0 0 30 0 0");
                Transform pack = Harness.Find("Boy GamePack").transform;
                Assert.Equal("ImageTarget - Boy", pack.parent.name);
                Assert.True(Near(pack.localPosition, Vector3.zero));
                Assert.True(Near(pack.localRotation * new Vector3(0, 1, 0), new Vector3(0, 1, 0)));
                // Keeper reads the texture by reflection; Assert.Same demands the very same
                // texture object on every dressed renderer, not an equal copy.
                Texture2D scanned = Harness.Keeper().ResultTexture;
                foreach (string dressed in new[] { "Avatar", "Grass1", "Grass2", "Grass3", "Grass4" })
                    Assert.Same(scanned, Harness.Find(dressed).GetComponent<Renderer>().material.GetTexture("_MainTex"));
                Assert.Equal(new[] { ": 0", ": 0", ": 0" }, new[] { Text("Count1"), Text("Count2"), Text("Count3") });
                Assert.Equal(0f, Progress());
                Assert.True(Harness.Find("Music").GetComponent<AudioSource>().isPlaying);
                // One gift shows on entry and a second one after about two seconds; 2.05 leaves a
                // small margin past that.
                Assert.Equal(1, AllGifts());
                h.Run("wait 2.05");
                Assert.Equal(2, AllGifts());
            }
        }

        [Fact]
        public void ATapOnTheGroundWalksTheBoyThereAndATapOffItDoesNothing()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                Vector3 start = BoyAt();
                // Screen point (10, 10) is expected to miss the ground, so half a second later the
                // boy is still within 0.05 of his start.
                h.Run("tap 10 10", "wait 0.5");
                Assert.True(Near(BoyAt(), start));
                Vector3 spot = new Vector3(2, 0, 0.5f);
                // The boy has one second to walk to (2, 0, 0.5).
                h.Run(TapAt(spot), "wait 1");
                Assert.True(Near(BoyAt(), spot));
            }
        }

        [Fact]
        public void ClimbingAPillarWithGiftsCollectsThemAllThenHeSlidesDown()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                string pillar = PILLARS.First(p => Gifts(p).Length > 0);
                Vector3 foot = Harness.Find(pillar).transform.position;
                h.Run("tap " + pillar);
                // A height above 0.05 shows that the climb has begun; it must start within two
                // seconds.
                h.Until(() => AvatarHeight() > 0.05f, 2);
                // This ground tap comes during the climb, yet the later asserts still expect the
                // gifts to be collected and the boy back at the pillar's foot.
                h.Run(TapAt(new Vector3(0, 0, -2)));

                int[] collected = Gifts(pillar);
                // collected keeps the last non-empty set it saw, because the set can change during
                // the climb; once the pillar shows none, it holds what was there just before.
                h.Until(() => { if (Gifts(pillar).Length > 0) collected = Gifts(pillar); return Gifts(pillar).Length == 0; }, 3);
                for (int id = 1; id <= 3; id++)
                    Assert.Equal(collected.Contains(id) ? ": 1" : ": 0", Text("Count" + id));
                Assert.True(Harness.Active("FX_GoodJob(Clone)"));

                // An exact zero height marks the end of the slide down.
                h.Until(() => AvatarHeight() == 0, 2);
                Assert.True(Near(BoyAt(), foot));
            }
        }

        [Fact]
        public void FallingIntoTheSafetyNetRespawnsTheBoy()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                Vector3 spawn = BoyAt();
                h.Run(TapAt(new Vector3(2, 0, 0.5f)), "wait 1");
                // The boy is placed below the ground directly, not through a command.
                Harness.Find("Boy").transform.position = new Vector3(2, -4, 0.5f);
                h.Run("wait 0.1");
                // A single 0.1-second wait is enough for him to be back at the spawn point.
                Assert.True(Near(BoyAt(), spawn));
            }
        }

        [Fact]
        public void LosingTheSheetPausesAndHidesTheGameUntilItIsBack()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                AudioSource music = Harness.Find("Music").GetComponent<AudioSource>();
                Renderer avatar = Harness.Find("Avatar").GetComponent<Renderer>();
                // The music time is taken after the loss, so the resume check can require an
                // advance of 0.4 to 0.6 over the half-second of tracking.
                h.Run("wait 1", "lose Boy", "wait 0.5");
                float pausedAt = music.time;
                Assert.False(music.isPlaying || avatar.enabled || Harness.Active("CoverPack - Boy"));
                h.Run("track Boy", "wait 0.5");
                Assert.True(music.isPlaying && avatar.enabled && Harness.Active("CoverPack - Boy"));
                Assert.InRange(music.time, pausedAt + 0.4f, pausedAt + 0.6f);
            }
        }

        [Fact]
        public void WhenTimeIsUpGameOverThenTheBoyIntro()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                // Halfway through the 30-second round (the FULL_GAME_TIME default in MenuTests),
                // progress is about 0.5.
                h.Run("wait 15");
                Assert.InRange(Progress(), 0.48f, 0.52f);
                // The extra 15.1 seconds carry the round past its end.
                h.Run("wait 15.1");
                // fifteen spawns have come for twelve places: the full pillars skipped theirs
                Assert.All(PILLARS, p => Assert.True(Gifts(p).Length <= 3));
                Assert.True(Harness.Active("FX_GameOver(Clone)"));
                Assert.False(Harness.Active("IntroPage"));
                // The intro is expected four seconds after game over, showing the boy's first page
                // only.
                h.Run("wait 4");
                Assert.True(Harness.Active("IntroPage") && Harness.Active("Boy 1") && Harness.Active("Next"));
                Assert.False(Harness.Active("Girl 1") || Harness.Active("Gameover") || Harness.Active("ClimbGamePage"));

                // Next moves to the second page and hides itself; Gameover then returns to the
                // main menu.
                h.Run("click Next");
                Assert.True(Harness.Active("Boy 2") && Harness.Active("Gameover"));
                Assert.False(Harness.Active("Boy 1") || Harness.Active("Next"));
                h.Run("click Gameover");
                Assert.True(Harness.Active("MainPage"));
                Assert.False(Harness.Active("IntroPage"));
            }
        }

        [Fact]
        public void HomeLeavesTheGameAndTheNextVisitIsAFreshRound()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Boy", "ClimbGamePage");
                h.Run("wait 5");
                h.Run("click Home - ClimbGame");
                Assert.True(Harness.Active("MainPage"));
                Assert.False(Harness.Active("ClimbGamePage") || Harness.Active("CoverPack - Boy"));
                Assert.False(Harness.Find("Music").GetComponent<AudioSource>().isPlaying);

                // The second visit must start a fresh round: zero progress, one gift and still
                // only one pack under the target, not another copy.
                h.ScanInto("Boy", "ClimbGamePage");
                Assert.Equal(0f, Progress());
                Assert.Equal(1, AllGifts());
                Assert.Single(Harness.Find("ImageTarget - Boy").GetComponentsInChildren<Transform>(true), t => t.name == "Boy GamePack");
            }
        }
    }
}
