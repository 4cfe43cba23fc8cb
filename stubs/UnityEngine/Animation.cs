// Stand-in for Unity's Animator, AudioSource and ParticleSystem: states, flags and a clip clock,
// with nothing drawn or heard. Written from how src/ and the player call them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    /// <summary>Holds the state played and the bool parameters; it is moved only by Play.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string stateName;
        float stateTime;

        internal override void OnCopied()
        {
            bools = new Dictionary<string, bool>(bools);
        }

        public IDictionary<string, bool> Bools { get { return bools; } }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            stateTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = stateTime };
        }

        /// <summary>The controller's clip whose name is the state played, if any.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            List<AnimatorClipInfo> infos = new List<AnimatorClipInfo>();
            if (runtimeAnimatorController != null)
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                    if (clip.name == stateName) infos.Add(new AnimatorClipInfo { clip = clip });
            return infos.ToArray();
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Its time advances with frame time while playing; a clip that ends without loop stops at 0.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPaused { get; private set; }

        public void Play() { isPaused = false; }
        public void Pause() { isPaused = true; }
    }
}
