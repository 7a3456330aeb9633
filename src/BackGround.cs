/*
 * Awake publishes the instance; Init then activates only the background matching GameManager's
 * current theme and switches music.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {

	public static BackGround Instance;
	// one background per GameTheme, in its order
	public GameObject[] themes;

	void Awake () {
		Instance = this;
	}

	public void Init () {
		for (int i = 0; i < themes.Length; i++)
			themes [i].SetActive (i == (int)GameManager.Instance.mGameTheme);
		MusicManager.instance.SwitchMusic ();
	}
}
