// Stand-in for iTween (outside code): MoveTo, MoveBy and RotateTo over "time" with an eased "easeType", sending
// "oncomplete" to the tweened object at the end. Each tween is a component of its object, so it dies with it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInCubic, easeInOutCubic }
	Hashtable args;
	Action<float> apply;
	float elapsed;

	// To world x, y, z.
	public static void MoveTo(GameObject target, Hashtable args) {
		Vector3 from = target.transform.position;
		Vector3 to = new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z));
		Add(target, args, t => target.transform.position = Vector3.Lerp(from, to, t));
	}
	// By x, y, z along the object's own axes.
	public static void MoveBy(GameObject target, Hashtable args) {
		Vector3 by = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
		float done = 0;
		Add(target, args, t => {
			target.transform.position += target.transform.rotation * (by * (t - done));
			done = t;
		});
	}
	public static void RotateTo(GameObject target, Hashtable args) {
		Transform tr = target.transform;
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 e = (Vector3)args["rotation"];
		Quaternion from = local ? tr.localRotation : tr.rotation, to = Quaternion.Euler(e.x, e.y, e.z);
		Add(target, args, t => {
			if (local)
				tr.localRotation = Quaternion.Slerp(from, to, t);
			else
				tr.rotation = Quaternion.Slerp(from, to, t);
		});
	}
	static float Get(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	static void Add(GameObject target, Hashtable args, Action<float> apply) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.apply = apply;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float p = Math.Min(elapsed / Get(args, "time", 1), 1);
		EaseType ease = (EaseType)args["easeType"];
		apply(ease == EaseType.linear ? p : ease == EaseType.easeInCubic ? p * p * p : p < 0.5f ? 4 * p * p * p : 1 - MathF.Pow(2 - 2 * p, 3) / 2);
		if (p < 1)
			return;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
			SendMessage((string)args["oncomplete"]);
	}
}
