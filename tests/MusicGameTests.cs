/*
 * Plays the music game through the Harness and checks hints, score, the girls' reactions, progress
 * and pausing against the music clock, not against elapsed time. PlayUntil builds a Harness, scans
 * the girl sheet and steps frames until the music's AudioSource time reaches a mark. Its callers
 * own the returned Harness and dispose it in their using. Hints are the CountDownHint children
 * under the pack's Music object, and each one is tied to a girl by position within 0.01.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ARPaint.Tests
{
    public class MusicGameTests
    {
        static Transform[] Hints()
        {
            // Inactive children are included, and any name starting with CountDownHint counts, so
            // suffixed copies are found too.
            return Harness.Child("Girl GamePack", "Music").GetComponentsInChildren<Transform>(true)
                .Where(t => t.name.StartsWith("CountDownHint")).ToArray();
        }

        static bool HintAt(string girl)
        {
            // A hint belongs to a girl when it lies within 0.01 of her transform.
            return Hints().Any(t => (t.position - Harness.Find(girl).transform.position).magnitude < 0.01f);
        }

        static AudioSource Music() { return Harness.Child("Girl GamePack", "Music").GetComponent<AudioSource>(); }
        static string Count() { return Harness.Child("MusicGamePage", "Count").GetComponent<Text>().text; }
        /// <summary>
        /// The Shake flag on the Animator of her Body stands for her reaction.
        /// </summary>
        static bool Shaking(string girl) { return Harness.Child(girl, "Body").GetComponent<Animator>().GetBool("Shake"); }

        /// <summary>Scans the girl sheet and runs until the music clock reaches the time.</summary>
        static Harness PlayUntil(float musicTime)
        {
            Harness h = new Harness();
            h.ScanInto("Girl", "MusicGamePage");
            // The limit adds three seconds to cover the two-second delay before the music starts,
            // plus slack.
            h.Until(() => Music().time >= musicTime, musicTime + 3);
            return h;
        }

        [Fact]
        public void EnteringDressesTheGirlsAndTheMusicStartsTwoSecondsLater()
        {
            using (Harness h = new Harness())
            {
                h.ScanInto("Girl", "MusicGamePage", " 0 0 0 30 0 0");
                Transform pack = Harness.Find("Girl GamePack").transform;
                Assert.Equal("ImageTarget - Girl", pack.parent.name);
                // Only the up axis is compared, within 0.05.
                Assert.True((pack.localRotation * new Vector3(0, 1, 0) - new Vector3(0, 1, 0)).magnitude < 0.05f);
                Texture2D scanned = Harness.Keeper().ResultTexture;
                // Names with a slash are a girl plus her Body child, found with Child; plain names
                // are found directly. All eight girls and three grasses must share the scanned
                // texture.
                foreach (string dressed in Enumerable.Range(1, 8).Select(i => "Girl" + i + "/Body").Concat(new[] { "Grass1", "Grass2", "Grass3" }))
                {
                    string[] path = dressed.Split('/');
                    GameObject go = path.Length == 2 ? Harness.Child(path[0], path[1]) : Harness.Find(dressed);
                    Assert.Same(scanned, go.GetComponent<Renderer>().material.GetTexture("_MainTex"));
                }
                Assert.Equal(": 0", Count());
                // The waits of 1.9 and then 0.2 seconds bracket the two-second start delay.
                h.Run("wait 1.9");
                Assert.False(Music().isPlaying);
                h.Run("wait 0.2");
                Assert.True(Music().isPlaying);
            }
        }

        [Fact]
        public void EachHintComesAtItsTimeAtItsGirlAndGoesFiveSecondsLater()
        {
            using (Harness h = PlayUntil(0.1f))
            {
                // At 0.1 s of music one hint shows, at Girl5; by 1.3 s there is a second at Girl3;
                // by 5.05 s Girl5's has gone, about five seconds after it came, and four remain.
                Assert.Single(Hints());
                Assert.True(HintAt("Girl5"));
                h.Until(() => Music().time >= 1.3f, 2);
                Assert.Equal(2, Hints().Length);
                Assert.True(HintAt("Girl3"));
                h.Until(() => Music().time >= 5.05f, 4);
                Assert.False(HintAt("Girl5"));
                Assert.Equal(4, Hints().Length);
            }
        }

        [Fact]
        public void ATapOnAGirlScoresOnlyWhileHerHintShows()
        {
            using (Harness h = PlayUntil(0.2f))
            {
                // A tap during her hint scores 1, removes the hint, puts the effect at her Hit
                // child, and makes her shake and play her sound.
                h.Run("tap Girl5");
                Assert.Equal(": 1", Count());
                Assert.False(HintAt("Girl5"));
                Assert.True(Harness.Active("FX_Music5(Clone)"));
                Assert.True((Harness.Find("FX_Music5(Clone)").transform.position - Harness.Child("Girl5", "Hit").transform.position).magnitude < 0.01f);
                Assert.True(Shaking("Girl5") && Harness.Find("Girl5").GetComponent<AudioSource>().isPlaying);
                h.Run("wait 0.5");
                // The shake clears within half a second.
                Assert.False(Shaking("Girl5"));

                // A tap with no hint scores nothing, but she still shakes and plays.
                h.Run("tap Girl5");
                Assert.Equal(": 1", Count());
                Assert.True(Shaking("Girl5") && Harness.Find("Girl5").GetComponent<AudioSource>().isPlaying);
            }
        }

        [Fact]
        public void AHintIsHitOnlyOnceAndATapOnAnotherGirlLeavesItStanding()
        {
            using (Harness h = PlayUntil(1.5f))
            {
                // At 1.5 s Girl8 has no hint yet, so the tap scores nothing.
                h.Run("tap Girl8");
                Assert.Equal(": 0", Count());
                h.Until(() => Music().time >= 2f, 1);
                // A tap on another girl leaves Girl8's hint in place.
                h.Run("tap Girl7");
                Assert.True(HintAt("Girl8"));
                Assert.Equal(": 0", Count());
                // Two taps on the same hint score it once.
                h.Run("tap Girl8", "tap Girl8");
                Assert.Equal(": 1", Count());
                h.Until(() => Music().time >= 7f, 6);
                Assert.True(HintAt("Girl3"));
                // Girl8's hint was used up at 2 s, so only Girl3 adds, giving 2.
                h.Run("tap Girl3", "tap Girl8");
                Assert.Equal(": 2", Count());
            }
        }

        [Fact]
        public void ProgressFollowsTheMusicThenGameOverThenTheGirlIntro()
        {
            using (Harness h = PlayUntil(15))
            {
                // At 15 s of music progress is about half; game over is then expected between 29.4
                // and 30 s.
                Assert.InRange(Harness.Child("MusicGamePage", "Progress").GetComponent<Image>().fillAmount, 0.49f, 0.52f);
                h.Until(() => Harness.Active("FX_GameOver(Clone)"), 16);
                Assert.InRange(Music().time, 29.4f, 30f);
                // The intro follows game over by two seconds, bracketed by the 1.9 and 0.2 waits.
                h.Run("wait 1.9");
                Assert.False(Harness.Active("IntroPage"));
                h.Run("wait 0.2");
                Assert.True(Harness.Active("IntroPage") && Harness.Active("Girl 1"));
                Assert.False(Harness.Active("Boy 1") || Harness.Active("MusicGamePage"));
                h.Run("click Next");
                Assert.True(Harness.Active("Girl 2"));
                Assert.False(Harness.Active("Girl 1"));
                // The intro's own Home button leads back to the main menu.
                h.Run("click Home - Intro");
                Assert.True(Harness.Active("MainPage"));
            }
        }

        [Fact]
        public void LosingTheSheetPausesAndHidesTheGameAndItsHints()
        {
            using (Harness h = PlayUntil(0.5f))
            {
                // Single also asserts that exactly one hint exists at 0.5 s.
                Transform hint = Hints().Single();
                h.Run("lose Girl", "wait 0.3");
                float pausedAt = Music().time;
                Assert.False(Music().isPlaying || Harness.Active("CoverPack - Girl"));
                // The girls' renderers and the hint's renderer turn off, and the hint's particles
                // pause rather than stop.
                Assert.False(Harness.Child("Girl1", "Body").GetComponent<Renderer>().enabled || hint.GetComponent<Renderer>().enabled);
                Assert.True(hint.GetComponent<ParticleSystem>().isPaused);

                h.Run("track Girl", "wait 0.3");
                Assert.True(Music().isPlaying && Harness.Active("CoverPack - Girl"));
                Assert.True(Harness.Child("Girl1", "Body").GetComponent<Renderer>().enabled && hint.GetComponent<Renderer>().enabled);
                Assert.False(hint.GetComponent<ParticleSystem>().isPaused);
                // The music resumes where it paused: 0.3 s of tracking adds 0.25 to 0.35.
                Assert.InRange(Music().time, pausedAt + 0.25f, pausedAt + 0.35f);
            }
        }

        [Fact]
        public void HomeLeavesTheGameAndTheNextVisitIsAFreshRound()
        {
            using (Harness h = PlayUntil(0.2f))
            {
                h.Run("tap Girl5", "click Home - MusicGame");
                Assert.True(Harness.Active("MainPage"));
                Assert.False(Harness.Active("MusicGamePage") || Music().isPlaying);

                h.ScanInto("Girl", "MusicGamePage");
                // Only 0.1 s after re-entry the music has not started, so any hint left from the
                // last round would fail Empty.
                h.Run("wait 0.1");
                Assert.Equal(": 0", Count());
                Assert.Empty(Hints());
                Assert.Equal(0f, Harness.Child("MusicGamePage", "Progress").GetComponent<Image>().fillAmount);
            }
        }
    }
}
