/*
 * Controls a climbing character. The constructor caches the Boy's renderer, animator, collider and
 * NavMesh motor, plus the Avatar child. update moves the Avatar vertically by speedY each tick and
 * mirrors grounded and running state into animator flags. climb, slideDown and land set speedY.
 * Trigger callbacks from the body collider record the one pillar name currently touched, which
 * checkCollisionWithPillar matches against a list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

namespace ARPaint
{
    public class BoyController
    {
        struct FrameInfo
        {
            public bool atGround;
            public bool isRunning;
        }

        const float CLIMB_SPEED = 0.2f;
        const float SLIDE_SPEED = -0.4f;

        Renderer rend;
        Animator ani;

        Transform boyTran;
        Transform avatarTran;

        BoxColliderMono bodyCollider;

        BoyMotor motor;

        Vector3 spawnPosi;
        FrameInfo lastFrame;

        float speedY = 0.0f;

        string hitPillarName = string.Empty;

        public BoyController(GameObject gamePackGO)
        {
            // Without the true flag only active objects are returned, so an inactive Boy or Avatar
            // is not found.
            Transform[] tranArr = gamePackGO.GetComponentsInChildren<Transform>();
            for(int i=0;i<tranArr.Length;i++)
            {
                if(tranArr[i].name == "Boy")
                {
                    rend = tranArr[i].GetComponentInChildren<Renderer>();
                    ani = tranArr[i].GetComponentInChildren<Animator>();

                    boyTran = tranArr[i];

                    bodyCollider = tranArr[i].GetComponentInChildren<BoxColliderMono>();
                    bodyCollider.cbf_triggerEnter += OnBodyHit;
                    bodyCollider.cbf_triggerExit += OnBodyExitHit;

                    motor = new BoyMotor(tranArr[i].GetComponent<NavMeshAgent>());

                    // The starting world position is captured once here and reused by
                    // respawnAndClearData.
                    spawnPosi = boyTran.position;
                }
                else if(tranArr[i].name == "Avatar")
                {
                    avatarTran = tranArr[i];
                }
            }

            lastFrame.atGround = false;
            lastFrame.isRunning = false;
        }

        void OnBodyHit(string targetName)
        {
            hitPillarName = targetName;
        }

        void OnBodyExitHit(string targetName)
        {
            // Only one name is held, so leaving any trigger clears it even if another is still
            // overlapped.
            hitPillarName = string.Empty;
        }

        public void updateTexture(Texture2D texture)
        {
            rend.material.SetTexture("_MainTex", texture);
        }

        public void moveToPoint(Vector3 point)
        {
            motor.moveToPoint(point);
            ani.SetBool("Moving", true);
        }

        public void faceTarget(Vector3 targetPosi, Vector3 upDir)
        {
            Vector3 forwardDir = (targetPosi - boyTran.position).normalized;
            Quaternion lookRot = Quaternion.LookRotation(new Vector3(forwardDir.x, forwardDir.y, forwardDir.z), upDir);
      
            // Stops the NavMeshAgent from steering rotation, so the look rotation set next stays
            // until land or moveToPoint turns steering back on.
            motor.dontRotate();
            boyTran.rotation = lookRot;
        }

        public void update(float timePass)
        {
            bool nowGrounded = grounded();
            // Animator flags are set only on change; lastFrame starts false, so a grounded first
            // tick still sends Grounded true.
            if(lastFrame.atGround != nowGrounded)
            {
                ani.SetBool("Grounded", nowGrounded);
                lastFrame.atGround = nowGrounded;
            }

            bool nowRunning = motor.isRunning();
            if(lastFrame.isRunning != nowRunning)
            {
                ani.SetBool("Moving", nowRunning);
                lastFrame.isRunning = nowRunning;
            }

            Vector3 aftAvatarPosi = avatarTran.localPosition;
            aftAvatarPosi.y += speedY * timePass;
            // Clamping at zero is what lets grounded, which tests exact equality, turn true: with
            // speedY -0.4, y 0.1 and a tick of 0.5, y goes to -0.1 and is clamped to 0.
            if (aftAvatarPosi.y < 0)
                aftAvatarPosi.y = 0;                        
            avatarTran.localPosition = aftAvatarPosi;
        }

        public bool grounded()
        {            
            return avatarTran.localPosition.y == 0 ? true : false;
        }

        public Pillar checkCollisionWithPillar(List<Pillar> pillars)
        {
            for(int i=0;i<pillars.Count;i++)
            {
                if(pillars[i].Name == hitPillarName)
                    return pillars[i];
            }

            return null;
        }

        public bool Climbing()
        {
            return speedY > 0 ? true : false;
        }

        public void respawnAndClearData()
        {
            boyTran.position = spawnPosi;
            boyTran.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

            motor.moveToPoint(spawnPosi);

            hitPillarName = string.Empty;
        }

        public void climb()
        {            
            ani.SetBool("Moving", true);
            speedY = CLIMB_SPEED;
        }

        public void slideDown()
        {
            // Sliding starts only while airborne; speedY stays negative after touchdown, held at
            // zero by the clamp, until land resets it.
            if (!grounded())
            {
                ani.SetBool("Moving", false);
                speedY = SLIDE_SPEED;
            }
        }

        public void land()
        {
            speedY = 0.0f;
            avatarTran.localPosition = Vector3.zero;

            motor.canRotate();
        }
    }
}
