/*
 * Plays the background clip that matches the current game theme through this object's AudioSource,
 * reached via the static instance.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public static MusicManager instance;

	public AudioClip musicChristmas;
	
	public AudioClip musicCommon;

	public AudioClip musicDesert;

	public AudioClip musicBeach;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public void SwitchMusic()
	{
		// Any theme without its own clip below keeps the common music, and both beach themes share
		// one clip.
		GetComponent<AudioSource> ().clip = musicCommon;
		if (GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas)
			GetComponent<AudioSource> ().clip = musicChristmas;
		else if (GameManager.Instance.mGameTheme == GameTheme.ThemeDesert)
			GetComponent<AudioSource> ().clip = musicDesert;
		else if (GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1
		         || GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2) {
			GetComponent<AudioSource> ().clip = musicBeach;
		}
		GetComponent<AudioSource> ().Play ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
