/*
 * Spawns one person on start. The spawn point is snapped onto the navigation mesh, the prefab is
 * instantiated, and the Person subclass named by startState is attached. Courage is copied into
 * its status, the status is linked back to the AI component, and the person is registered with
 * AIContainer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace States
{
    class PersonSpawn : MonoBehaviour
    {
        public string startState;
        public bool spawnOnce = true;
        public GameObject personPrefab;
        public GameObject spawnPoint;
        public GameObject[] patrolPoint;
        public int _courage;
        private static Dictionary<string, int> gc;

        // Use this for initialization
        void Start()
        {
            Spawn();
        }

        void Spawn()
        {
            Vector3 pos = transform.position;
            NavMeshHit hit;
            // Searches within 100 units using area mask 1; if nothing is found, the spawner's own
            // position is used instead of spawnPoint's.
            if (NavMesh.SamplePosition(spawnPoint.transform.position, out hit, 100, 1))
                pos = hit.position;

            var person = Instantiate(personPrefab, pos, spawnPoint.transform.rotation) as GameObject;
            Person bai = null;
            switch (startState)
            {
                case "Idle":
                    // AddComponent runs Awake at once on an active object, so _status and the
                    // states exist before the lines below use them.
                    bai = person.AddComponent<IdlePerson>();
                    break;
                case "Chat":
                    bai = person.AddComponent<ChatPerson>();
                    break;
                case "Walk":
                    bai = person.AddComponent<WalkPerson>();
                    bai._interaction.m_patrolNodes = patrolPoint;
                    break;
            }
            // startState must be Idle, Chat or Walk; any other value leaves bai null at this
            // point.
            bai._startState = startState;
            bai._status._courage = _courage;
            person.GetComponent<PersonStatus>().person = bai;
            AIContainer.Instance.persons.Add(bai);
        }

    }
}
