// Stand-in for the NGUI widgets that the scripts use (outside code): labels, a texture, the widget under the
// pointer, and TweenScale.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}
public class UITexture : MonoBehaviour {
	public Texture2D mainTexture;
}
public class UICamera : MonoBehaviour {
	public static GameObject hoveredObject;
}
// Scales from "from" to "to" over "duration" while enabled; Reset() restarts it from its start.
public class TweenScale : MonoBehaviour {
	public Vector3 from, to;
	public float duration = 0.2f;
	float factor;

	public void Reset() {
		factor = 0;
		transform.localScale = from;
	}
	void Update() {
		factor = Math.Min(factor + Time.deltaTime / duration, 1);
		transform.localScale = Vector3.Lerp(from, to, factor);
		enabled = factor < 1;
	}
}
