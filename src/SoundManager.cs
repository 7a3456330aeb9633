using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;
	// one clip per GameSoundType, in its order
	public AudioClip[] clips;

	void Awake () {
		Instance = this;
	}

	public void PlaySoundByType (GameSoundType type) {
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = clips [(int)type];
		source.Play ();
	}
}
