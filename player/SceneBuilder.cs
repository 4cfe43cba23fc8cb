/*
 * Builds in code the scene objects and prefab assets the game expects. These are a root holding
 * the app's loaders, a downward-looking ARCamera, the UI pages with their buttons, two image
 * targets, and the two game packs and effects registered as prefabs. Everything goes through the
 * small helpers at the end, which create a named object under a parent at a local position and add
 * a button, placeholder renderer, box or music. Objects registered with Resources leave the scene
 * roots and exist only as assets. Player calls Build before the first frame.
 */
using ARPaint;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Vuforia;

namespace Player
{
    /// <summary>
    /// Does the Unity editor's part: the scene that the code finds by name and the prefabs it loads,
    /// with blank placeholder art (materials without textures, silent clips).
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Layer 8 gets the name Ground, and the Boy pack's ground box is put on it.
        /// </summary>
        public const int GROUND_LAYER = 8;
        /// <summary>Where a sheet that the camera does not see is kept.</summary>
        public static readonly Vector3 BOY_AWAY = new Vector3(1000, 0, 0);
        /// <summary>
        /// With BOY_AWAY this keeps the two untracked sheets, each 8 x 5.6 world units, 2000 units
        /// apart and far from the origin, where a tracked sheet lies.
        /// </summary>
        public static readonly Vector3 GIRL_AWAY = new Vector3(-1000, 0, 0);

        public static void Build()
        {
            LayerMask.layerNames[GROUND_LAYER] = "Ground";

            GameObject main = new GameObject("Main");
            // Main holds the app's loaders; they start in the first frame, by which time the rest
            // of this scene already exists.
            main.AddComponent<SystemLoader>();
            main.AddComponent<RootMain>();

            GameObject arCamera = new GameObject("ARCamera");
            arCamera.AddComponent<Camera>();
            // Ten units above the origin and pitched 90 degrees, the camera looks straight down at
            // the XZ plane.
            arCamera.transform.position = new Vector3(0, 10, 0);
            arCamera.transform.rotation = Quaternion.Euler(90, 0, 0);

            // Exit App is a root of its own, outside every page.
            Button(null, "Exit App");

            GameObject mainPage = Node(null, "MainPage");
            Button(mainPage, "Start");
            Button(mainPage, "Help");
            Button(mainPage, "Download");
            // Help Screen sits inside MainPage and has its own Close button.
            Button(Node(mainPage, "Help Screen"), "Close");

            Button(Node(null, "ScanPage"), "Home - Scan");

            GameObject climbPage = Node(null, "ClimbGamePage");
            Button(climbPage, "Home - ClimbGame");
            Node(climbPage, "Progress").AddComponent<Image>();
            // Count1 to Count3 each get a Text.
            for (int i = 1; i <= 3; i++) Node(climbPage, "Count" + i).AddComponent<Text>();

            GameObject musicPage = Node(null, "MusicGamePage");
            Button(musicPage, "Home - MusicGame");
            Node(musicPage, "Progress").AddComponent<Image>();
            Node(musicPage, "Count").AddComponent<Text>();

            GameObject introPage = Node(null, "IntroPage");
            foreach (string name in new[] { "Home - Intro", "Prev", "Next", "Gameover" }) Button(introPage, name);
            foreach (string name in new[] { "Boy 1", "Boy 2", "Girl 1", "Girl 2" }) Node(introPage, name);

            Node(null, "CoverPack - Boy");
            Node(null, "CoverPack - Girl");

            ImageTarget("Boy", BOY_AWAY);
            ImageTarget("Girl", GIRL_AWAY);

            // Registering removes each pack from the scene roots, so it exists only as a prefab
            // asset.
            Resources.Register("prefab/Boy GamePack", BoyGamePack());
            Resources.Register("prefab/Girl GamePack", GirlGamePack());

            GameObject hint = Node(null, "CountDownHint");
            Art(hint);
            hint.AddComponent<ParticleSystem>();
            // Registered with a capital P; Resources matches paths without regard to case.
            Resources.Register("Prefab/CountDownHint", hint);
            foreach (string name in new[] { "Boom", "FX_GameOver", "FX_GoodJob", "FX_Hit" })
                Resources.Register("prefab/" + name, Node(null, name));
            // FX_Music1 to FX_Music8 are empty objects.
            for (int i = 1; i <= 8; i++) Resources.Register("prefab/FX_Music" + i, Node(null, "FX_Music" + i));
        }

        /// <summary>Scale 8; the sheet is 1 x 0.7 of its units in its XZ plane, top towards +z.</summary>
        static void ImageTarget(string tag, Vector3 away)
        {
            // The target is a root, so its localPosition is its world position.
            GameObject target = Node(null, "ImageTarget - " + tag);
            target.transform.localPosition = away;
            // Scale 8 makes the 1 x 0.7 sheet 8 x 5.6 world units; the children below are placed
            // in sheet units.
            target.transform.localScale = new Vector3(8, 8, 8);
            target.AddComponent<TrackableBehaviour>().TrackableName = tag;
            target.AddComponent<ARTrackableEventHandler>();

            float[,] corners = { { -0.5f, 0.35f }, { 0.5f, 0.35f }, { -0.5f, -0.35f }, { 0.5f, -0.35f } };
            string[] numbers = { "7", "9", "1", "3" };
            // Corner 7 is top left at (-0.5, 0.35), 9 top right, 1 bottom left and 3 bottom right;
            // with the sheet at the origin, Corner 7 lies at world (-4, 0, 2.8).
            for (int i = 0; i < 4; i++) Node(target, "Corner " + numbers[i], corners[i, 0], 0, corners[i, 1]);
            // The Aim points start on the same four corners.
            for (int i = 0; i < 4; i++) Node(target, "Aim " + numbers[i], corners[i, 0], 0, corners[i, 1]);

            // Half a sheet unit up, which is four world units at scale 8; its box is not made a
            // trigger here.
            BoxCollider portal = Node(target, "PortalGate", 0, 0.5f, 0).AddComponent<BoxCollider>();
            portal.size = new Vector3(0.3f, 0.05f, 0.3f);

            // The controller holds one 3 s clip named Count; GetCurrentAnimatorClipInfo returns it
            // only while the state played is named Count.
            AnimationClip count = new AnimationClip { name = "Count", length = 3 };
            Node(target, "Count Down").AddComponent<Animator>().runtimeAnimatorController =
                new RuntimeAnimatorController { animationClips = new[] { count } };
        }

        static GameObject BoyGamePack()
        {
            GameObject pack = Node(null, "Boy GamePack");

            GameObject boy = Node(pack, "Boy");
            // Walks 5 units a second, which is 1/6 unit per 1/30 s frame.
            boy.AddComponent<NavMeshAgent>().speed = 5;
            // The boy's trigger box runs from y 0.01 to 0.11; the engine sends no trigger messages
            // between it and its Avatar, a descendant.
            Box(boy, new Vector3(0, 0.06f, 0), new Vector3(0.06f, 0.1f, 0.06f), true);
            boy.AddComponent<BoxColliderMono>();
            GameObject avatar = Node(boy, "Avatar");
            // The Avatar's box is solid, not a trigger.
            Box(avatar, new Vector3(0, 0.05f, 0), new Vector3(0.05f, 0.1f, 0.05f), false);
            Art(avatar);
            avatar.AddComponent<Animator>();

            // The pillars stand at x plus or minus 0.35 and z plus or minus 0.2, inside the 1 x
            // 0.7 sheet.
            float[,] pillarSpots = { { -0.35f, 0.2f }, { 0.35f, 0.2f }, { -0.35f, -0.2f }, { 0.35f, -0.2f } };
            for (int i = 0; i < 4; i++)
            {
                GameObject pillar = Node(pack, "Pillar" + (i + 1), pillarSpots[i, 0], 0, pillarSpots[i, 1]);
                Box(pillar, new Vector3(0, 0.05f, 0), new Vector3(0.1f, 0.1f, 0.1f), true);
                Art(Node(pillar, "Hit", 0, 0.4f, 0));
                Art(Node(pillar, "Hint", 0, 0.42f, 0));
                // Gift1 to Gift3 sit at x -0.03, 0 and 0.03, 0.38 up.
                for (int g = 1; g <= 3; g++) Art(Node(pillar, "Gift" + g, (g - 2) * 0.03f, 0.38f, 0));
                GameObject top = Node(pillar, "Top Collider", 0, 0.35f, 0);
                // As its pillar's child, this trigger exchanges no trigger messages with the
                // pillar's own box.
                Box(top, Vector3.zero, new Vector3(0.1f, 0.05f, 0.1f), true);
                top.AddComponent<PillarMono>();
            }

            // Grass1 to Grass4 sit at x -0.3, -0.1, 0.1 and 0.3, toward the top edge at z 0.3.
            for (int i = 1; i <= 4; i++) Art(Node(pack, "Grass" + i, (i - 2.5f) * 0.2f, 0, 0.3f));
            Music(pack);

            GameObject net = Node(pack, "SafetyNet", 0, -0.5f, 0);
            // The net's trigger spans y -0.6 to -0.4, below the ground, and 2 x 2 across, twice
            // the sheet's width.
            Box(net, Vector3.zero, new Vector3(2, 0.2f, 2), true);
            net.AddComponent<SafetyNetMono>();

            Node(pack, "MaterialPack").AddComponent<MaterialPackMono>().giftMaterials =
                new[] { new Material { name = "Gift A" }, new Material { name = "Gift B" }, new Material { name = "Gift C" } };

            GameObject ground = Node(pack, "Ground");
            ground.layer = GROUND_LAYER;
            // A solid box whose top face is at y 0, covering exactly the 1 x 0.7 sheet.
            Box(ground, new Vector3(0, -0.05f, 0), new Vector3(1, 0.1f, 0.7f), false);
            return pack;
        }

        static GameObject GirlGamePack()
        {
            GameObject pack = Node(null, "Girl GamePack");
            for (int i = 0; i < 8; i++)
            {
                // Two rows of four at x -0.36, -0.12, 0.12 and 0.36: Girl1 to Girl4 at z 0.15,
                // Girl5 to Girl8 at z -0.15.
                GameObject girl = Node(pack, "Girl" + (i + 1), -0.36f + 0.24f * (i % 4), 0, i < 4 ? 0.15f : -0.15f);
                CapsuleCollider body = girl.AddComponent<CapsuleCollider>();
                // The capsule stands from y 0 to 0.15 with radius 0.05.
                body.center = new Vector3(0, 0.075f, 0);
                body.radius = 0.05f;
                body.height = 0.15f;
                girl.AddComponent<GirlMono>();
                // Each girl gets her own 1 s voice clip.
                girl.AddComponent<AudioSource>().clip = new AudioClip { name = "Girl voice", length = 1 };
                GameObject look = Node(girl, "Body");
                Art(look);
                look.AddComponent<Animator>();
                // Hit is an empty marker 0.2 up.
                Node(girl, "Hit", 0, 0.2f, 0);
            }
            // Grass1 to Grass3 sit at x -0.3, 0 and 0.3.
            for (int i = 1; i <= 3; i++) Art(Node(pack, "Grass" + i, (i - 2) * 0.3f, 0, 0.3f));
            Music(pack);
            // Spawn is an empty marker at the pack's origin.
            Node(pack, "Spawn");
            return pack;
        }

        static GameObject Node(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            // The parent is set before the position, so x, y and z are local to the parent; with
            // no parent, the object stays a scene root.
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        static void Button(GameObject parent, string name)
        {
            Node(parent, name).AddComponent<Button>();
        }

        static void Art(GameObject go)
        {
            // The material is named after its object and given no texture.
            go.AddComponent<Renderer>().sharedMaterial = new Material { name = go.name };
        }

        static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            // The engine sends trigger messages only for pairs in which at least one collider is a
            // trigger.
            box.isTrigger = trigger;
        }

        static void Music(GameObject pack)
        {
            // loop stays false, so once played, the music stops after its 30 s clip.
            Node(pack, "Music").AddComponent<AudioSource>().clip = new AudioClip { name = "Music", length = 30 };
        }
    }
}
