/*
 * An NPC that is placed on its line's next node position each fixed update and turned to face the
 * node after it. From Idle it goes back to Walk unless it has a response, and updates pause while
 * timeScale is below 0.2 or camera is enabled.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.FPS {
    public class MoveNPC : BaseNPC {
        // ----------------- Public Methods -----------------
        protected override void Start() {
            type = NPCType.Move;
            base.Start();
        }

        private void FixedUpdate() {
            if (UnityEngine.Time.timeScale < 0.2f || camera.enabled) {
                return;
            }
            UpdateNpc();
        }

        protected override void UpdateNpc() {
            base.UpdateNpc();
        }

        // ----------------- Override Functions -----------------
        protected override void ChangeIdleState() {
            if (!hasResponse) {
                SetState(state, NPCState.Walk);
            }
            base.ChangeIdleState();
        }

        protected override void ChangeObserveState() {
            base.ChangeObserveState();
        }

        protected override void Walk() {
            if (line != null) {
                // The position is taken straight from the line rather than interpolated here. The
                // rotation is computed afterwards, so it aims from the new position toward
                // NodeList[NextNode].
                transform.position = line.MoveToNextNode();
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position);
            }
            base.Walk();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound) {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group, shoutSound);
        }
    }
}
