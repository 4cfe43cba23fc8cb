/*
 * Counts a duration down by the time passed to update and calls a callback when it reaches zero. A
 * repeating timer refills to the full duration and drops any overshoot, while a one-shot timer
 * stays expired until reset. Example: a duration of 1 with steps of 0.4 fires on the third update.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ARPaint
{
    public class Timer
    {
        private float duration;
        private float timeLeft;
        private bool repeat;
        private UnityAction cbf_timeUp;

        public Timer(float _duration, bool _repeat, UnityAction _cbf_timeUp)
        {
            duration = _duration;
            timeLeft = _duration;
            repeat = _repeat;
            cbf_timeUp = _cbf_timeUp;
        }

        public void update( float timePass )
        {
            if (timeLeft <= 0) return;

            timeLeft -= timePass;
            if( timeLeft <= 0 )
            {
                if (cbf_timeUp != null) cbf_timeUp();

                if (repeat) reset();
            }
        }

        public void reset()
        {
            timeLeft = duration;
        }
    }
}
