using UnityEngine;

public class Shadow : MonoBehaviour {

	// turn the shadow to the side its body walks from
	public void Init (bool dirLeft) {
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3 (dirLeft ? Mathf.Abs (s.x) : -Mathf.Abs (s.x), s.y, s.z);
	}
}
