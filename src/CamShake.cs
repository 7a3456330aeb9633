/*
 * Shakes the camera: Shake sets a countdown, and while it lasts each Update offsets the position
 * randomly by up to amount, restoring the Awake position at the end.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {

	public static CamShake cs;
	public float amount = 0.2f;
	Vector3 origin;
	float shakeTime = 0;

	void Awake () {
		cs = this;
		origin = transform.localPosition;
	}

	public void Shake (float time) {
		shakeTime = time;
	}

	void Update () {
		if (shakeTime <= 0)
			return;
		shakeTime -= Time.deltaTime;
		transform.localPosition = shakeTime > 0 ? origin + new Vector3 (Random.Range (-amount, amount), Random.Range (-amount, amount)) : origin;
	}
}
