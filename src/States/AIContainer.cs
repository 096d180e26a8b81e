using System.Collections.Generic;
using UnityEngine;

namespace States
{
    /// <summary>
    /// The match scene's registry of civilians and creatures, with their safe areas, blood effect
    /// and shared sounds. Needs an AudioSource on its object.
    /// </summary>
    public class AIContainer : MonoBehaviour
    {
        public static AIContainer Instance;
        public List<Person> persons = new List<Person>();
        public List<Animal> enemies = new List<Animal>();
        public GameObject[] safeAreas;
        public GameObject bloodPrefab;
        public AudioClip[] clips = new AudioClip[0];
        private AudioSource _audioSource;

        void Awake()
        {
            Instance = this;
            _audioSource = GetComponent<AudioSource>();
        }

        void Start()
        {
            // The level prefab with its creatures is placed in GameManager.Awake.
            enemies = new List<Animal>(FindObjectsOfType<Animal>());
        }

        public void BroadCastToEnemies(StateEvent evt)
        {
            foreach (Animal enemy in enemies)
                enemy.PostEvent(evt);
        }

        public void RemovePerson(Person person)
        {
            persons.Remove(person);
        }

        /// <summary>
        /// Removes a dead creature and tells every civilian, whose Afraid state waits for it.
        /// </summary>
        public void RemoveEnemy(Animal enemy)
        {
            enemies.Remove(enemy);
            StateEvent evt = new StateEvent();
            evt.msg = EventType.EnemyDie;
            evt.obj = enemy.gameObject;
            foreach (Person person in persons)
                person.PostEvent(evt);
        }

        public void blood(Transform point)
        {
            Instantiate(bloodPrefab, point.position, point.rotation);
        }

        /// <summary>
        /// The inspector clip of that name, else the clip at Resources "Audio/" + name.
        /// </summary>
        public void PlayAudioClip(string name)
        {
            foreach (AudioClip clip in clips)
            {
                if (clip.name == name)
                {
                    PlayAudioClip(clip);
                    return;
                }
            }
            PlayAudioClip(Resources.Load("Audio/" + name) as AudioClip);
        }

        public void PlayAudioClip(AudioClip clip)
        {
            _audioSource.PlayOneShot(clip);
        }
    }
}
