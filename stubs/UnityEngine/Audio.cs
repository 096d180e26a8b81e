// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. No sound is made: what
// would play is logged as "AudioSource <object>: <clip name>".
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            if (clip != null)
                Debug.Log("AudioSource " + name + ": " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
                Debug.Log("AudioSource " + name + ": " + clip.name);
        }
    }
}
