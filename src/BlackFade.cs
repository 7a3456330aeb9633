/*
 * Fades the black cover out: each frame FadeOut sets the sprite's alpha to 1 − t/fadeTime, then
 * deactivates the object once fadeTime has passed.
 */
using UnityEngine;
using System.Collections;

public class BlackFade : MonoBehaviour {

	public float fadeTime = 0.5f;

	public void Fade () {
		StartCoroutine (FadeOut ());
	}

	IEnumerator FadeOut () {
		SpriteRenderer cover = GetComponent<SpriteRenderer> ();
		for (float t = 0; t < fadeTime; t += Time.deltaTime) {
			cover.color = new Color (0, 0, 0, 1 - t / fadeTime);
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
