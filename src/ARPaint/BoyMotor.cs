/*
 * Thin wrapper over a NavMeshAgent for setting a destination, testing movement and switching
 * rotation control.
 */
using UnityEngine;
using UnityEngine.AI;

namespace ARPaint
{
    public class BoyMotor
    {
        NavMeshAgent navAgent;

        public BoyMotor(NavMeshAgent agent)
        {
            navAgent = agent;
        }

        public void moveToPoint(Vector3 point)
        {
            // Every new destination turns agent rotation back on, undoing dontRotate.
            navAgent.updateRotation = true;
            navAgent.SetDestination(point);
        }

        public bool isRunning()
        {
            // Any nonzero speed counts as running.
            return navAgent.velocity.magnitude > 0 ? true : false;
        }

        public void dontRotate()
        {
            navAgent.updateRotation = false;
        }

        public void canRotate()
        {
            navAgent.updateRotation = true;
        }
    }
}
