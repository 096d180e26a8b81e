using UnityEngine;

/// <summary>
/// Background music and one-shot sounds, on a GameObject made on first use and kept across scenes.
/// Clips load from Resources "Audio/" + name.
/// </summary>
public class AudioManager : MonoBehaviour {

	private static AudioManager _instance;

	public AudioSource music;

	public static AudioManager Instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("AudioManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AudioManager>();
				_instance.music = go.AddComponent<AudioSource>();
			}
			return _instance;
		}
	}

	public void Play(string name) {
		music.clip = Resources.Load("Audio/" + name) as AudioClip;
		music.loop = true;
		music.volume = PlayerPrefs.GetFloat("Sound", 1);
		music.Play();
	}

	public void AddAudio(Vector3 position, AudioClip clip) {
		GameObject go = new GameObject("OneShot " + clip.name);
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.volume = PlayerPrefs.GetFloat("Sound", 1);
		source.PlayOneShot(clip);
		Destroy(go, clip.length);
	}

	public void AddAudio(Vector3 position, string name) {
		AddAudio(position, Resources.Load("Audio/" + name) as AudioClip);
	}
}
