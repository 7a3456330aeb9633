/*
 * Moves the player sideways by the Horizontal axis only while the round runs, at speed 10 (1/6
 * unit per 1/60 s frame), clamped to the screen edges; a trigger from a free pickup attaches it if
 * none is carried, and the first Foot contact alone ends the round.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public float speed = 10f;
	public Shadow shadow;
	Gift carried;
	bool stepped = false;

	public void InitShadow () {
		shadow.Init (true);
	}

	void Update () {
		if (GameManager.Instance.mGameState != GameState.GameRun)
			return;
		float x = transform.position.x + Input.GetAxis ("Horizontal") * speed * Time.deltaTime;
		transform.position = new Vector3 (Mathf.Clamp (x, GameManager.ScreenLeft, GameManager.ScreenRight), transform.position.y, transform.position.z);
	}

	void OnTriggerEnter2D (Collider2D other) {
		Gift gift = other.GetComponent<Gift> ();
		if (gift != null) {
			if (!gift.isAttach && carried == null) {
				carried = gift;
				gift.Attach (transform);
			}
		} else if (other.gameObject.tag.Equals ("Foot") && !stepped) {
			stepped = true;
			GameManager.Instance.PreGameOver ();
		}
	}
}
