/*
 * Checks sheet tracking, the scan countdown, the shot and its flattened texture, and the handoff
 * to each game. Tracking is driven either by player commands or directly by
 * TrackableBehaviour.SetStatus, which tells every registered handler. The resulting tag is read
 * from DataKeeper through Harness.Keeper. Image files are read back from the Harness's own data
 * folder with BigGustave's Png. One test draws its own camera picture of the sheet, so the
 * 512-pixel flattened texture can be checked quadrant by quadrant.
 */
using System.IO;
using BigGustave;
using UnityEngine;
using Vuforia;
using Xunit;

namespace ARPaint.Tests
{
    public class ScanTests
    {
        [Fact]
        public void TrackingSetsTheTag()
        {
            using (Harness h = new Harness())
            {
                h.Run("track Boy");
                // Losing the sheet sets the tag back to NONE rather than keeping the last one.
                Assert.Equal(AR_TAG.BOY, Harness.Keeper().NowARTag);
                h.Run("lose Boy");
                Assert.Equal(AR_TAG.NONE, Harness.Keeper().NowARTag);
                h.Run("track Girl");
                Assert.Equal(AR_TAG.GIRL, Harness.Keeper().NowARTag);
            }
        }

        [Fact]
        public void ExtendedTrackingCountsAsFoundEveryOtherStatusAsLost()
        {
            using (new Harness())
            {
                TrackableBehaviour boy = Harness.Find("ImageTarget - Boy").GetComponent<TrackableBehaviour>();
                // Status is set directly, with no command: EXTENDED_TRACKED, DETECTED and TRACKED
                // all give BOY, and only NOT_FOUND clears it.
                boy.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
                Assert.Equal(AR_TAG.BOY, Harness.Keeper().NowARTag);
                boy.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
                Assert.Equal(AR_TAG.NONE, Harness.Keeper().NowARTag);
                boy.SetStatus(TrackableBehaviour.Status.DETECTED);
                Assert.Equal(AR_TAG.BOY, Harness.Keeper().NowARTag);
                boy.SetStatus(TrackableBehaviour.Status.TRACKED);
                boy.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
                Assert.Equal(AR_TAG.NONE, Harness.Keeper().NowARTag);
            }
        }

        [Fact]
        public void CountdownThenPortalThenTheShot()
        {
            using (Harness h = new Harness())
            {
                h.Run("click Start", "track Boy", "wait 1");
                // After one second all four aims show but the gate does not; 2.1 s more brings it,
                // at about three seconds in all.
                foreach (string aim in new[] { "Aim 7", "Aim 9", "Aim 1", "Aim 3" }) Assert.True(Harness.Active(aim), aim);
                Assert.False(Harness.Active("PortalGate"));
                h.Run("wait 2.1");
                Assert.True(Harness.Active("PortalGate"));

                h.Run("tap PortalGate");
                // Boom appears within half a second of the tap, and by then the scan page is gone.
                h.Until(() => Harness.Active("Boom(Clone)"), 0.5f);
                Assert.False(Harness.Active("ScanPage"));
                // The shot is saved at 1920×1080 as tempFile.png and the flattened texture at
                // 512×512 as textureFile.png, both under DataPath.
                Assert.Equal(512, Harness.Keeper().ResultTexture.width);
                Png shot = Png.Open(File.ReadAllBytes(Path.Combine(h.DataPath, "tempFile.png")));
                Assert.Equal(new[] { 1920, 1080 }, new[] { shot.Width, shot.Height });
                Png flat = Png.Open(File.ReadAllBytes(Path.Combine(h.DataPath, "textureFile.png")));
                Assert.Equal(new[] { 512, 512 }, new[] { flat.Width, flat.Height });
            }
        }

        [Fact]
        public void ACornerOffScreenHidesItsAimAndRestartsTheCount()
        {
            using (Harness h = new Harness())
            {
                // After two seconds of counting, a new pose puts corners 9 and 3 off screen, which
                // hides their aims.
                h.Run("click Start", "track Boy", "wait 2", "track Boy 9 0 0 0 0 0", "wait 0.1");
                Assert.True(Harness.Active("Aim 7") && Harness.Active("Aim 1"));
                Assert.False(Harness.Active("Aim 9") || Harness.Active("Aim 3"));
                // Back in view, the count starts over: no gate after 2 s, but a gate by 3.2 s.
                h.Run("track Boy", "wait 2");
                Assert.False(Harness.Active("PortalGate"));
                h.Run("wait 1.2");
                Assert.True(Harness.Active("PortalGate"));
            }
        }

        [Fact]
        public void FlattenedSheetFillsThePictureTheRightWayUp()
        {
            using (Harness h = new Harness())
            {
                string photo = Path.Combine(Application.persistentDataPath, "photo.png");
                // DrawSheet reads this pose back from the target's transform, so the picture puts
                // the sheet where the camera sees it.
                h.Run("click Start", "track Boy 0.5 0 0.3 20 15 5");
                File.WriteAllBytes(photo, DrawSheet(Harness.Find("ImageTarget - Boy").transform));
                // The drawn picture is handed over with the photo command before the countdown and
                // the tap.
                h.Run("photo " + photo, "wait 3.2", "tap PortalGate");
                h.Until(() => Harness.Active("Boom(Clone)"), 0.5f);

                Png given = Png.Open(File.ReadAllBytes(photo));
                Png shot = Png.Open(File.ReadAllBytes(Path.Combine(h.DataPath, "tempFile.png")));
                // On every 7th pixel along both axes, the saved shot must equal the given picture.
                for (int y = 0; y < 1080; y += 7)
                    for (int x = 0; x < 1920; x += 7)
                        Assert.Equal(given.GetPixel(x, y), shot.GetPixel(x, y));

                Png flat = Png.Open(File.ReadAllBytes(Path.Combine(h.DataPath, "textureFile.png")));
                // Probes sit 6 and 128 pixels in from each corner, and far = 511 - near mirrors
                // them (6 pairs with 505). Red must be at the top-left and yellow at the
                // bottom-right, as in DrawSheet.
                foreach (int near in new[] { 6, 128 })
                {
                    int far = 511 - near;
                    Assert.Equal(new Pixel(255, 0, 0), flat.GetPixel(near, near));
                    Assert.Equal(new Pixel(0, 255, 0), flat.GetPixel(far, near));
                    Assert.Equal(new Pixel(0, 0, 255), flat.GetPixel(near, far));
                    Assert.Equal(new Pixel(255, 255, 0), flat.GetPixel(far, far));
                }
            }
        }

        /// <summary>
        /// The camera's picture of the sheet at its pose: quarters red (Corner 7's), green, blue
        /// and yellow (Corner 3's), black around it.
        /// </summary>
        static byte[] DrawSheet(Transform sheet)
        {
            // For every pixel, a ray through its centre from the AR camera meets the sheet's
            // plane, and the hit point is coloured by the quadrant it falls in.
            Camera camera = Harness.Find("ARCamera").GetComponent<Camera>();
            Vector3 normal = sheet.rotation * new Vector3(0, 1, 0);
            PngBuilder png = PngBuilder.Create(1920, 1080, false);
            for (int y = 0; y < 1080; y++)
                for (int x = 0; x < 1920; x++)
                {
                    // PNG rows count down from the top while screen y counts up, so row y maps to
                    // 1080 - y - 0.5 at the pixel centre; row 0 gives 1079.5.
                    Ray ray = camera.ScreenPointToRay(new Vector3(x + 0.5f, 1080 - y - 0.5f, 0));
                    // t is the distance along the ray to the plane through sheet.position whose
                    // normal is the sheet's up axis.
                    float t = Vector3.Dot(sheet.position - ray.origin, normal) / Vector3.Dot(ray.direction, normal);
                    Vector3 local = sheet.InverseTransformPoint(ray.origin + ray.direction * t);
                    // The sheet spans ±0.5 in local x and ±0.35 in local z; pixels outside it are
                    // left unset.
                    if (local.x < -0.5f || local.x > 0.5f || local.z < -0.35f || local.z > 0.35f) continue;
                    // Top means positive local z, so the colours run red top-left, green
                    // top-right, blue bottom-left and yellow bottom-right.
                    bool left = local.x < 0, top = local.z > 0;
                    png.SetPixel(top ? (left ? new Pixel(255, 0, 0) : new Pixel(0, 255, 0)) : (left ? new Pixel(0, 0, 255) : new Pixel(255, 255, 0)), x, y);
                }
            // The PNG is encoded in memory and returned as bytes for the test to write.
            using (MemoryStream stream = new MemoryStream())
            {
                png.Save(stream);
                return stream.ToArray();
            }
        }

        [Theory]
        [InlineData("Boy", "ClimbGamePage")]
        [InlineData("Girl", "MusicGamePage")]
        public void BoomOnTheSheetThenItsGame(string tag, string gamePage)
        {
            using (Harness h = new Harness())
            {
                // With no tap on the gate, Boom is still expected within half a second after the
                // 4.2 s of waiting.
                h.Run("click Start", "track " + tag, "wait 3.2", "wait 1");
                h.Until(() => Harness.Active("Boom(Clone)"), 0.5f);
                // Boom is parented to the tracked target.
                Assert.Equal("ImageTarget - " + tag, Harness.Find("Boom(Clone)").transform.parent.name);
                Assert.False(Harness.Active(gamePage));
                // The game page follows about a second after Boom.
                h.Run("wait 1.1");
                Assert.True(Harness.Active(gamePage));
            }
        }

        [Fact]
        public void LeavingTheScanStartsTheNextVisitAfresh()
        {
            using (Harness h = new Harness())
            {
                h.Run("click Start", "track Boy", "wait 3.2");
                Assert.True(Harness.Active("PortalGate"));
                // Home mid-countdown: the next Start must count from zero, so there is no gate at
                // 1.2 s and a gate by 3.2 s.
                h.Run("click Home - Scan");
                Assert.True(Harness.Active("MainPage"));
                h.Run("click Start", "wait 1.2");
                Assert.False(Harness.Active("PortalGate"));
                h.Run("wait 2");
                Assert.True(Harness.Active("PortalGate"));

                // Home between the shot and the flattened texture: the next visit still scans.
                h.Until(() => !Harness.Active("PortalGate"), 1.5f);
                // Just 0.1 s later the scan page shows, with no Boom left from the shot that was
                // cut off.
                h.Run("click Home - Scan", "click Start", "wait 0.1");
                Assert.True(Harness.Active("ScanPage"));
                Assert.False(Harness.Active("Boom(Clone)"));
            }
        }

        [Fact]
        public void WireframeHandlerTogglesTheChildrenWithTracking()
        {
            using (Harness h = new Harness())
            {
                // A target built at runtime; the 0.04 s wait runs frames before any status is set.
                GameObject target = new GameObject("Frame Target");
                target.AddComponent<TrackableBehaviour>().TrackableName = "Frame";
                target.AddComponent<WireframeTrackableEventHandler>();
                GameObject child = new GameObject("Hidden Part");
                child.transform.parent = target.transform;
                // The child is inactive, yet the handler still toggles its renderer, collider and
                // wireframe.
                child.SetActive(false);
                Renderer look = child.AddComponent<Renderer>();
                BoxCollider box = child.AddComponent<BoxCollider>();
                WireframeBehaviour wire = child.AddComponent<WireframeBehaviour>();
                h.Run("wait 0.04");

                TrackableBehaviour trackable = target.GetComponent<TrackableBehaviour>();
                int start = h.Output.Length;
                // Unlike the AR tag, this handler treats EXTENDED_TRACKED as lost; only DETECTED
                // and TRACKED enable the child's parts.
                trackable.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
                Assert.False(look.enabled || box.enabled || wire.enabled);
                trackable.SetStatus(TrackableBehaviour.Status.DETECTED);
                Assert.True(look.enabled && box.enabled && wire.enabled);
                trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
                Assert.False(look.enabled || box.enabled || wire.enabled);
                trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
                Assert.True(look.enabled && box.enabled && wire.enabled);
                // Each change prints one line, lost or found, with the trackable's name.
                Assert.Equal("Trackable Frame lost\nTrackable Frame found\nTrackable Frame lost\nTrackable Frame found\n",
                    h.Output.Substring(start));
            }
        }
    }
}
