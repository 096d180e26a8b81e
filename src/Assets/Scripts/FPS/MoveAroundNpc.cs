/*
 * An NPC that walks straight toward targetPosition while its line is not stopped, and falls back
 * to Idle once the thinkTime countdown runs out. From Idle it goes back to Walk unless it has a
 * response. Touching anything forces the countdown negative, so the next Walk ends the walk.
 */
using UnityEngine;

namespace Assets.Scripts.FPS {
    public class MoveAroundNpc : BaseNPC {
        private float MoveSpeed = 1.0f;

        // ----------------- Public Methods -----------------
        protected override void Start() {
            type = NPCType.MoveAround;
            base.Start();
        }

        private void FixedUpdate() {
            // Updates are skipped while the game is nearly paused (timeScale below 0.2) or while
            // camera is enabled.
            if (UnityEngine.Time.timeScale < 0.2f || camera.enabled) {
                return;
            }
            UpdateNpc();
        }

        protected override void UpdateNpc() {
            base.UpdateNpc();
        }

        // ----------------- Override Functions -----------------
        protected override void Walk() {
            if (line != null && !line.stop) {
                // MoveTowards never overshoots. Each step is capped at MoveSpeed * deltaTime, for
                // example 1.0 * 0.02 = 0.02 units per fixed step.
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, MoveSpeed * UnityEngine.Time.deltaTime);
                RotateSmooth();

                if (Vector3.Distance(transform.position, targetPosition) < 0.1f) {
                    thinkTime = -1; // Put it in the front so that the following logic  can use.
                }
            }

            // Reaching the target sets -1, and this decrement makes it -2, so the switch to Idle
            // happens in the same call.
            thinkTime--;
            if (thinkTime < 0) {
                SetState(state, NPCState.Idle);
            }

            base.Walk();
        }

        void OnCollisionEnter(Collision collision) {
            // thinkTime -1 makes the next Walk drop below zero and switch to Idle.
            hitSomething = true;
            thinkTime = -1;
        }

        protected override void ChangeIdleState() {
            if (!hasResponse) {
                SetState(state, NPCState.Walk);
            }
            base.ChangeIdleState();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound) {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group, shoutSound);
        }
    }
}
