/*
 * Keeps an NPC standing idle: when its countdown ends it only rerolls it, and in Walk it follows
 * its Line path facing the next node.
 */
using Assets.Scripts.FPS;
using UnityEngine;
namespace Assets.Scripts.FPS
{
    public class IdleNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Idle;
            base.Start();

        }

        void FixedUpdate()
        {
            // Slowed time or an active action camera pauses the NPC.
            if (Time.timeScale < 0.2f||camera.enabled) return;
            UpdateNpc();
        }

        protected override void UpdateNpc()
        {
            base.UpdateNpc();
        }

        protected override void ChangeIdleState()
        {
            // Rerolls 100 to 249 ticks so the NPC stays in Idle; after a response, the count stays
            // below zero.
            if (!hasResponse) thinkTime = UnityEngine.Random.Range(100, 250);
            base.ChangeIdleState();
        }

        protected override void Walk()
        {
            if (line != null)
            {
                transform.position = line.MoveToNextNode();
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position) ;
            }
            base.Walk();
           
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound)
        {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group,shoutSound);
        }
    }
}
