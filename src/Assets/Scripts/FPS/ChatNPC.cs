/*
 * Makes an NPC alternate between Idle and Chat each time its tick countdown runs out, until it has
 * responded to an alert, and makes it follow its Line path while in Walk.
 */
using Assets.Scripts.FPS;
using UnityEngine;
namespace Assets.Scripts.FPS
{
    public class ChatNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Chat;
            base.Start();
        }

        void FixedUpdate()
        {
            // Skips updates when time is slowed below 0.2 or the action camera is active; camera
            // is set only by Init, so Init must run first.
            if (Time.timeScale < 0.2f || camera.enabled) return;
            UpdateNpc();
        }

        protected override void UpdateNpc()
        {
            base.UpdateNpc();
        }

        protected override void ChangeIdleState()
        {
            if (!hasResponse) SetState(state, NPCState.Chat);
            base.ChangeIdleState();
        }

        protected override void ChangeChatState()
        {
            if (!hasResponse) SetState(state, NPCState.Idle);
            base.ChangeChatState();
        }
        protected override void Walk()
        {
            if (line != null)
            {
                transform.position = line.MoveToNextNode();
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position);
            }
            base.Walk();

        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group,AudioClip shoutSound)
        {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group,shoutSound);
        }
    }
}
