/*
 * Inspector-set list of missions, each with a time limit, kill, car and score targets and a
 * 1-based start slot; GameManager reads one entry per level.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    [System.Serializable]
    public class SWAT_LevelData : MonoBehaviour
    {
        [System.Serializable]
        public struct LevelMission
        {
            public int LimitTime;
            public int KillEnemy;
            public int ShootCar;
            public int GetScore;
            public int PlayerPos;
        }
        public LevelMission[] Missions;
    }
}
