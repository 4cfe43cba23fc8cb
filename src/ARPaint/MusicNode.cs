/*
 * A timed hint for one target. When the time passed to update reaches the node's fire time, a
 * countdown-hint prefab is spawned at a world position under the shared Container, and five
 * seconds later it is destroyed. The node counts as ripe while its hint exists, so that window is
 * when a hit can score against it. reset destroys any hint and clears the fired flag so the node
 * can fire again.
 */
using UnityEngine;

namespace ARPaint
{
    public class MusicNode
    {
        public static Transform Container;
        public static Vector3 SpawnPosi;
        /// <summary>
        /// Shared by all nodes; each construction takes the next value, so hint objects get
        /// distinct names.
        /// </summary>
        private static int ID_SERIAL = 1;

        private const float HINT_DURATION = 5;
        
        private int targetId;
        private int id;

        private Vector3 spawnPosi;
        private float fireTime;

        private bool fired;
        private GameObject hintGO;
        private Renderer hintRend;
        private ParticleSystem hintParticle;

        public int TargetID { get { return targetId; } }

        public MusicNode(int _targetId, Vector3 _spawnPosi, float _fireTime)
        {
            targetId = _targetId;
            id = ID_SERIAL++;
            spawnPosi = _spawnPosi;
            fireTime = _fireTime;
        }

        public void reset()
        {
            fired = false;
            if (hintGO != null)
            {
                GameObject.Destroy(hintGO);
                hintGO = null;
            }
            hintRend = null;
            hintParticle = null;
        }

        public void update(float nowTime)
        {
            if (!fired)
            {
                if (nowTime >= fireTime)
                {
                    spawnNode();
                    fired = true;
                }
            }
            else
            {
                // Example: a node with fire time 10 spawns its hint at 10 and kills it at 15; a
                // hint already removed (hintGO null) is left alone.
                if (nowTime - fireTime >= HINT_DURATION && hintGO != null)
                {
                    kill();
                    return;
                }
            }
        }

        private void spawnNode()
        {
            GameObject res = Resources.Load<GameObject>("Prefab/CountDownHint");

            hintGO = GameObject.Instantiate(res);
            hintGO.name = "CountDownHint" + id.ToString();

            hintGO.transform.parent = Container;
            hintGO.transform.localPosition = Vector3.zero;
            // The world position is set after the local one, so spawnPosi, in world space, decides
            // where the hint appears.
            hintGO.transform.position = spawnPosi;
            hintGO.transform.localScale = Vector3.one;
            hintGO.transform.localRotation = Quaternion.Euler(-90, 0, 0);

            hintRend = hintGO.GetComponent<Renderer>();
            hintParticle = hintGO.GetComponent<ParticleSystem>();
        }
        
        public bool isRipe()
        {
            return (fired && hintGO != null);
        }

        public void kill()
        {
            // The renderer is disabled first because Destroy only takes effect after the current
            // frame; hintRend is used without a check, so a live hint is expected.
            hintRend.enabled = false;
            hintRend = null;
            hintParticle = null;

            GameObject.Destroy(hintGO);
            hintGO = null;
        }

        public void hide()
        {
            // The particles are paused rather than stopped, so show can resume them from the same
            // state.
            if (hintRend != null)
            {
                hintRend.enabled = false;
            }
            if (hintParticle != null)
            {
                if (!hintParticle.isPaused)
                    hintParticle.Pause();
            }
        }

        public void show()
        {
            if (hintRend != null)
            {
                hintRend.enabled = true;
            }
            if (hintParticle != null)
            {
                if (hintParticle.isPaused)
                    hintParticle.Play();
            }
        }
    }
}
