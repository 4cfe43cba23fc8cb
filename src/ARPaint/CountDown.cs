/*
 * Drives a countdown animation by hand instead of letting the Animator play it. The animator's
 * speed is held at zero, and each active update seeks the "Count" state to the elapsed time
 * divided by the clip length. startCount and stopCount gate how time builds up, and stopCount also
 * rewinds to the first frame.
 */
using UnityEngine;

namespace ARPaint
{
    public class CountDown
    {
        private Animator animator;
        /// <summary>
        /// Stays at 1 second when the animator has no controller.
        /// </summary>
        private float aniLength = 1;
        private float timePass;
        private bool active;

        public CountDown(Animator ani)
        {
            animator = ani;

            RuntimeAnimatorController ac = animator.runtimeAnimatorController;
            if (ac != null)
            {
                AnimationClip[] animationClips = ac.animationClips;
                aniLength = animationClips[0].length;
            }

            gotoAndStop("Count", 0);
        }

        private void gotoAndStop( string aniName, float normalizedTime)
        {
            animator.speed = 0;
            animator.Play(aniName, 0, normalizedTime);
        }

        public void update(float _timePass)
        {
            if (!active) return;

            timePass += _timePass;
            // Example: with a 3-second clip, 1.5 seconds elapsed seeks to 0.5; the clamp holds the
            // seek at 1 once time passes the clip end.
            float normalizedTime = Mathf.Clamp01(timePass / aniLength);
            gotoAndStop("Count", normalizedTime);
        }

        public bool isDone()
        {
            AnimatorClipInfo[] animatorinfo = animator.GetCurrentAnimatorClipInfo(0);
            if (animatorinfo.Length > 0)
            {
                // An exact comparison can succeed because update clamps the seek to exactly 1.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime == 1)
                {
                    return true;
                }
            }
            return false;
        }

        public void startCount()
        {
            active = true;
        }

        public void stopCount()
        {
            active = false;
            timePass = 0;
            gotoAndStop("Count", 0);
        }
    }
}
