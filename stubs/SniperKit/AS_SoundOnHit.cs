// Stand-in for the sniper kit: AS_SoundOnHit plays one of its Sounds at random on Start through an
// AudioSource it adds.
using UnityEngine;

public class AS_SoundOnHit : MonoBehaviour
{
    public AudioClip[] Sounds;

    void Start()
    {
        if (Sounds == null || Sounds.Length == 0) return;
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
    }
}
