using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// Joins the scene's NPCs to the match: scores, player damage and group alarms. The group
    /// alarm reaches the live NPCs found in the scene that have not left the chain.
    /// </summary>
    public class NpcContainer : MonoBehaviour
    {
        public static NpcContainer Instance;
        public GameObject hostage;
        private List<BaseNPC> left = new List<BaseNPC>();

        void Awake()
        {
            Instance = this;
        }

        public void HurtPlayer(int damage)
        {
            GameManager.instance.HurtPlayer(damage);
        }

        public bool CheckHeroDead()
        {
            return GameManager.instance.curHP <= 0;
        }

        public void KillEnemy(int score, bool isTarget)
        {
            GameManager.instance.KillEnemy(score);
        }

        public void KillHostage(BaseNPC npc)
        {
            GameManager.instance.KillPerson();
        }

        public void Chain(int group)
        {
            foreach (BaseNPC npc in FindObjectsOfType<BaseNPC>())
            {
                if (npc.groupIndex == group && !npc.CheckDeath() && !left.Contains(npc))
                    npc.Chain();
            }
        }

        public void RemoveNpc(BaseNPC npc)
        {
            left.Add(npc);
        }
    }
}
